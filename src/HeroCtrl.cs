using UnityEngine;

/// <summary>
/// Moves the hero by the joystick at moveSpeed; it turns to face the move only while canRotate.
/// </summary>
public class HeroCtrl : MonoBehaviour
{
    public float moveSpeed = 2.5f;
    public bool canRotate = true;

    void Update()
    {
        Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        transform.position = transform.position + move * moveSpeed * Time.deltaTime;
        if (canRotate && move.magnitude > 0)
        {
            transform.rotation = Quaternion.LookRotation(move);
        }
    }
}
