/*
 * In the editor, draws a red wire square on the ground plane under this object and a line up to
 * it, but only when isCamera is set.
 */
using UnityEngine;

public class GizmoMaker : MonoBehaviour
{
    public bool isCamera;
    Vector3 camZero;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnDrawGizmos()
    {
        Vector3 camZero = new Vector3(transform.position.x, 0, transform.position.z);

        if (isCamera)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(camZero, new Vector3(1, 0, 1));
            Gizmos.DrawLine(camZero, transform.position);
        }

    }
}
