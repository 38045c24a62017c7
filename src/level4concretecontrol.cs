using UnityEngine;

/// <summary>
/// Hold-to-drive: while a drive button is held, body moves along its own z by speed units a second.
/// </summary>
public class level4concretecontrol : MonoBehaviour
{
    public Transform body;
    public float speed = 1;
    bool forward;
    bool backword;

    void FixedUpdate()
    {
        if (forward)
        {
            body.Translate(Vector3.forward * speed * Time.deltaTime);
        }
        if (backword)
        {
            body.Translate(-Vector3.forward * speed * Time.deltaTime);
        }
    }
    public void forwardon()
    {
        forward = true;
    }
    public void forwardoff()
    {
        forward = false;
    }
    public void backwordon()
    {
        backword = true;
    }
    public void backwordoff()
    {
        backword = false;
    }
}
