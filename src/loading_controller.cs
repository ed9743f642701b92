/*
 * Keeps the Loading object alive across scene loads, spawns the loading animation at a fixed
 * position as its child, and then switches straight to the "init" scene.
 */
using UnityEngine;

public class loading_controller : MonoBehaviour 
{
    public GameObject loadingAni;
    public GameObject Loading;
	// Use this for initialization
   
    void Awake()
    {
        
        DontDestroyOnLoad(Loading);
        Vector3 vec = new Vector3(1.6f, -3.3f, -6); 
        GameObject go = (GameObject)Object.Instantiate(loadingAni, vec, loadingAni.transform.rotation);
        go.name = "tmpLoadingAni";
        GameObject.Find("tmpLoadingAni").transform.parent = Loading.transform;
        Application.LoadLevel("init");

    }
	void Start () {
	
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
