/*
 * Moves the player with the W, A, S and D keys by shifting the transform directly on each physics
 * step, at walkSpeed units per second. The keys are checked independently, so holding W and D
 * moves the player walkSpeed along both axes at once, about 1.41 times the single-axis speed.
 */
using UnityEngine;

public class Player_Movement : MonoBehaviour
{
    [SerializeField]
    private float walkSpeed;

    // Start is called before the first frame update
    void Start()
    {
    }

    void FixedUpdate()
    {
        if (Input.GetKey("w"))
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep. The position is
            // written through the transform, not through the rigidbody's velocity.
            gameObject.GetComponent<Rigidbody2D>().transform.position += Vector3.up * walkSpeed * Time.deltaTime;
        }
        if (Input.GetKey("a"))
        {
            gameObject.GetComponent<Rigidbody2D>().transform.position += Vector3.left * walkSpeed * Time.deltaTime;
        }
        if (Input.GetKey("s"))
        {
            gameObject.GetComponent<Rigidbody2D>().transform.position += Vector3.down * walkSpeed * Time.deltaTime;
        }
        if (Input.GetKey("d"))
        {
            gameObject.GetComponent<Rigidbody2D>().transform.position += Vector3.right * walkSpeed * Time.deltaTime;
        }
    }
}
