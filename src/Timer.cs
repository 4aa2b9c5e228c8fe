using UnityEngine;

public class Timer : MonoBehaviour
{
    public GameObject actionObject; //specify the object to send messages to
    public string actionMethod;    //specify the method to invoke
    public string actionParameter; //optional parameters

    public float waitForSeconds = 3f;

    void OnEnable()
    {
        // Every enable schedules one call, waitForSeconds later.
        Invoke("DoTimedAction", waitForSeconds);
    }
    
    public void DoTimedAction()
    {
        // Stops a pending call when this method is called directly.
        CancelInvoke("DoTimedAction");
        // Reaches actionObject and its children. No error is raised if nothing handles the method.
        actionObject.BroadcastMessage(actionMethod, actionParameter, SendMessageOptions.DontRequireReceiver);
    }
}
