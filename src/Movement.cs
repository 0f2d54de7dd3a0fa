using UnityEngine;

// Class for moving an entity!!!!
public class Movement : MonoBehaviour
{
    public MyState myState;

    // Shifts an entity
    public void move()
    {
        float val1 = 0;
        float val2 = 0;
        switch (myState.getDir()) {
            case "TL":
                val1 = 2;
                val2 = -4;
                break;
            case "TR":
                val1 = 2;
                val2 = 4;
                break;
            case "BR":
                val1 = -2;
                val2 = 4;
                break;
            case "BL":
                val1 = -2;
                val2 = -4;
                break;
        }
        // val2 is x and val1 is y, giving a 4:2 isometric slope; an unknown direction yields zero
        // movement.
        transform.position += new Vector3(val2, val1, 0f) * myState.getSpeed() * Time.deltaTime;
    }
}
