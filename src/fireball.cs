/*
 * Reports contacts to search_panel: on any collision, or on leaving a trigger whose name starts
 * with Cube, it stores the other collider's name in search_controller.colliderName and sends
 * NextFloor.
 */
using UnityEngine;

public class fireball : MonoBehaviour
{
    private GameObject search_panel;
    // Use this for initialization
    void Start()
    {
        search_panel = GameObject.Find("search_panel");
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerExit(Collider other)
    {
        if (other.name.StartsWith("Cube"))
        {
            print(other.name);
            search_controller.colliderName = other.name;
            search_panel.SendMessage("NextFloor");
        }
    }

    /// <summary>
    /// Unlike the trigger path, no name filter applies here.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        search_controller.colliderName = collision.collider.name;
        search_panel.SendMessage("NextFloor");
    }
}
