// Stand-in for the Standard Assets CharacterMotor (moves its transform by the input direction, no character physics).
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    public Vector3 inputMoveDirection;
    public bool inputJump;
    public float boostMults = 1f;
    public float speed = 6f;

    void Update()
    {
        transform.position += inputMoveDirection * (speed * boostMults * Time.deltaTime);
    }
}
