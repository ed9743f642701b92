/*
 * Drives one piece: it spins about the Y axis every frame and, once told to fall, steps down until
 * it reaches the height of its target row. Start picks a random spin speed and launches the
 * MyUpdate loop. BeginToFall schedules FallRightNow, which raises isFall for that loop. Rows are
 * kept as numeric strings and parsed on use.
 */
using UnityEngine;
using System.Collections;

public class Piece : MonoBehaviour
{
    public int type;
    public string targetX;
    public string targetY;
    public string currentY;
    public bool isFall;
    public bool isSuppliment;
    public bool isRotate;
    public bool initFall;
    public bool supplimentFall;

    float fSpeed;//旋转速度
    float fallSpeed;//下落速度

    // Use this for initialization
    void Start()
    {
        isFall = false;
        isRotate = true;
        fSpeed = Random.Range(-200f, -150f);
        fallSpeed = 0.25f;
        initFall = false;
        supplimentFall = false;

        if (gameObject.name != "digger" && gameObject.name != "tmpGo")
        {
            gameObject.transform.Rotate(new Vector3(0, Random.Range(0f, 360f), 0));
        }
        StartCoroutine(MyUpdate());
    }

    // Update is called once per frame
    void Update()
    {
        // Ordinary pieces spin only while isRotate holds and type is not 15, at 150 to 200 degrees
        // per second; digger spins five times faster even after Stop, and tmpGo never spins.
        if (isRotate && gameObject.name != "digger" && gameObject.name != "tmpGo" && type != 15)
        {
            gameObject.transform.Rotate(new Vector3(0, Time.deltaTime * fSpeed, 0));
        }
        else if (gameObject.name == "digger")
        {
            gameObject.transform.Rotate(new Vector3(0, Time.deltaTime * fSpeed * 5F, 0));
        }
    }

    IEnumerator MyUpdate()
    {
        while (true)
        {
            if (isFall)
            {
                // Each row sits 0.7 units above -2.2, so targetY "3" gives -0.1; the row equal to
                // game_controller.grid uses 2.6 instead.
                float targetPOS = -2.2F + float.Parse(targetY) * 0.7f;

                if (float.Parse(targetY) == game_controller.grid)
                {
                    targetPOS = 2.6F;
                }



                float current = transform.position.y;
                float distance = current - targetPOS;
                if (distance > fallSpeed)
                {
                    gameObject.transform.Translate(0, -fallSpeed, 0);
                }
                else
                {
                    // The last step overshoots by 0.01 so the check below sees y at or under the
                    // target and ends the fall.
                    gameObject.transform.Translate(0, -distance - 0.01F, 0);
                }


                if (transform.position.y <= targetPOS)
                {
                    currentY = targetY;
                    isFall = false;
                }
            }
            yield return new WaitForSeconds(0.01F);
        }
    }

    /// <summary>
    /// For example, targetX "2" and targetY "5" become targetY "4" and name "x2y4"; int.Parse
    /// throws on a non-integer string.
    /// </summary>
    void UpdateTargetY()
    {
        targetY = (int.Parse(targetY) - 1).ToString();
        this.gameObject.name = "x" + targetX + "y" + targetY;
    }

    void BeginToFall(float delay)
    {
        Invoke("FallRightNow", delay);
    }

    /// <summary>
    /// The shared sound is started only when it is not already playing, so pieces falling together
    /// do not restart it.
    /// </summary>
    void FallRightNow()
    {
        GameObject obj = function_controller.down_Radio;
        if (!obj.audio.isPlaying)
        {
            print("HAHA" + Time.time);
            obj.audio.Play();
        }
        


        isFall = true;
        if (!this.gameObject.renderer.enabled)
        {
            this.gameObject.renderer.enabled = true;
        }
    }

    /// <summary>
    /// Adds a MyUpdate loop beside the one from Start; each running loop moves the piece once per
    /// pass while isFall is set.
    /// </summary>
    void StartRotate()
    {
        StartCoroutine(MyUpdate());
    }

    void Stop()
    {
        isRotate = false;
    }


}
