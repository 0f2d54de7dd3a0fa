/*
 * Keeps an enemy's shadow placed under its parent. Update repositions the shadow only when the
 * parent's direction differs from the last one seen. Offsets and the horizontal flip are set per
 * parent name ("E-G" or "E-S") and facing. Any other name or direction leaves the shadow where it
 * is.
 */
using UnityEngine;

// Used for the enemies shadows. Positions the shadow based off how the enemy is facing

public class MonsterShadow : MonoBehaviour
{

    private string dir;
    private MyState parState;

    void Start()
    {
        // Starting empty makes any non-empty parent direction count as a change on the first
        // Update.
        dir = "";
        // Expects the shadow to be a child of the object carrying the enemy's MyState.
        parState = transform.parent.GetComponent<MyState>();
    }

    // Update is called once per frame
    void Update()
    {
        // If parent ever gets a new direction, then set new shadow position
        if (parState.getDir() != dir) {
            // Stores the new direction so that later frames skip repositioning until it changes
            // again.
            dir = parState.getDir();
            SpriteRenderer renderSprite = transform.gameObject.GetComponent<SpriteRenderer>();
            if (parState.getName() == "E-G") {
                if (dir == "BR") {
                    // Positions are absolute, built from the parent's coordinates, with z left at
                    // 0; for example, a parent at (10, 5) facing BR puts the shadow at (9, 2.25).
                    transform.position = new Vector3(parState.getX() - 1, parState.getY() - 2.75f);
                    renderSprite.flipX = false;
                } else if (dir == "BL") {
                    transform.position = new Vector3(parState.getX() + 1, parState.getY() - 2.75f);
                    renderSprite.flipX = true;
                } else if (dir == "TL") {
                    transform.position = new Vector3(parState.getX() - 1.5f, parState.getY() - 3f);
                    renderSprite.flipX = false;
                } else if (dir == "TR") {
                    transform.position = new Vector3(parState.getX() + 1.5f, parState.getY() - 3f);
                    renderSprite.flipX = true;
                } 
            } else if (parState.getName() == "E-S") {
                if (dir == "BR") {
                    transform.position = new Vector3(parState.getX() - 0.5f, parState.getY() - 1.55f);
                    renderSprite.flipX = false;
                } else if (dir == "BL") {
                    transform.position = new Vector3(parState.getX() + 0.2f, parState.getY() - 2.3f);
                    renderSprite.flipX = true;
                } else if (dir == "TL") {
                    transform.position = new Vector3(parState.getX() - 0.5f, parState.getY() - 2.5f);
                    renderSprite.flipX = false;
                } else if (dir == "TR") {
                    transform.position = new Vector3(parState.getX() + 0.1f, parState.getY() - 2.2f);
                    renderSprite.flipX = true;
                }
            }
        }
    }
}
