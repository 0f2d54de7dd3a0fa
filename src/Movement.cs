using UnityEngine;

// Class for moving an entity!!!!
public class Movement : MonoBehaviour
{
    public MyState myState;

    // Shifts an entity
    public void move()
    {
        float moveY = 0;
        float moveX = 0;
        switch (myState.getDir()) {
            case "TL":
                moveY = 2;
                moveX = -4;
                break;
            case "TR":
                moveY = 2;
                moveX = 4;
                break;
            case "BR":
                moveY = -2;
                moveX = 4;
                break;
            case "BL":
                moveY = -2;
                moveX = -4;
                break;
        }
        // Steps of 4 on x and 2 on y give a 4:2 isometric slope; an unknown direction yields zero
        // movement.
        transform.position += new Vector3(moveX, moveY, 0f) * myState.getSpeed() * Time.deltaTime;
    }
}
