/*
 * Moves a pushable box one grid cell at a time. Move shifts the target cell (wantedX, and wantedY,
 * which is the world z), and Update glides the box toward that target, snapping once within 0.01.
 * Update also publishes canNorth, canSouth, canEast and canWest for blocked neighbours, and shows
 * PlacedBoxTexture while the box rests exactly on an object named Destination. StepBack restores
 * the one previous target and keeps Game.PushesMade in step with Move.
 */
using UnityEngine;

[System.Serializable]
public class MovableBox : MonoBehaviour
{
    public float speed;
    public Renderer thebox;
    public Texture BoxTexture;
    public Texture PlacedBoxTexture;
    public float wantedY;
    public float wantedX;
    public bool canNorth;
    public bool canSouth;
    public bool canEast;
    public bool canWest;
    /// <summary>
    /// Only one earlier target is kept. After a StepBack these equal the wanted values, so a second
    /// StepBack without a new Move changes nothing.
    /// </summary>
    private float lastXpos;
    private float lastYpos;

    public virtual void Awake()
    {
        wantedX = transform.position.x;
        wantedY = transform.position.z;
    }

    public virtual void Update()
    {
        // A ray in each direction, along the target's row or column to the middle of the cell next
        // to the target, finds a neighbour there even while the box still glides; any hit blocks
        // a push that way.
        var hit = new RaycastHit();

        // Example: box at z 2, target wantedY 3. The ray runs 3 + 1 - 2 = 2 units, ending at z 4.
        if (Physics.Raycast(new Vector3(wantedX, transform.position.y, transform.position.z), transform.forward, out hit, wantedY + 1 - transform.position.z))
            canNorth = false;
        else
            canNorth = true;

        if (Physics.Raycast(new Vector3(wantedX, transform.position.y, transform.position.z), -transform.forward, out hit, transform.position.z - wantedY + 1))
            canSouth = false;
        else
            canSouth = true;

        if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y, wantedY), transform.right, out hit, wantedX + 1 - transform.position.x))
            canEast = false;
        else
            canEast = true;

        if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y, wantedY), -transform.right, out hit, transform.position.x - wantedX + 1))
            canWest = false;
        else
            canWest = true;

        var position = transform.position;
        // A Lerp factor of speed * deltaTime closes a fixed fraction of the remaining gap each
        // frame (speed 10 at 0.02 s closes 20%). The box slows near the target and relies on the
        // snaps below to arrive.
        position.x = Mathf.Lerp(transform.position.x, wantedX, speed * Time.deltaTime);
        transform.position = position;

        position = transform.position;
        position.z = Mathf.Lerp(transform.position.z, wantedY, speed * Time.deltaTime);
        transform.position = position;

        if (Mathf.Abs(transform.position.x - wantedX) < 0.01f)
        {
            position = transform.position;
            position.x = wantedX;
            transform.position = position;
        }

        if (Mathf.Abs(transform.position.z - wantedY) < 0.01f)
        {
            position = transform.position;
            position.z = wantedY;
            transform.position = position;
        }

        // The ray reaches 1 unit down. The placed texture needs a Destination object whose x and z
        // equal the box's exactly, which the snapping allows once the box settles; every other
        // case falls through to BoxTexture.
        if (Physics.Raycast(transform.position, (-transform.up), out hit, 1))
            if (hit.transform.gameObject.name == "Destination")
            {
                if (hit.transform.position ==
                    new Vector3(transform.position.x, hit.transform.position.y, transform.position.z))
                {
                    thebox.material.mainTexture = PlacedBoxTexture;
                    return;
                }
            }

        thebox.material.mainTexture = BoxTexture;
    }

    /// <summary>
    /// Only the four exact direction strings move the target. Move does not check the can* flags
    /// itself. Each move counts one push.
    /// </summary>
    public virtual void Move(string direction)
    {
        if (direction == "North")
        {
            lastXpos = wantedX;
            lastYpos = wantedY;
            wantedY += 1;
            Game.PushesMade++;
        }

        if (direction == "South")
        {
            lastXpos = wantedX;
            lastYpos = wantedY;
            wantedY -= 1;
            Game.PushesMade++;
        }

        if (direction == "East")
        {
            lastXpos = wantedX;
            lastYpos = wantedY;
            wantedX += 1;
            Game.PushesMade++;
        }

        if (direction == "West")
        {
            lastXpos = wantedX;
            lastYpos = wantedY;
            wantedX -= 1;
            Game.PushesMade++;
        }
    }

    public virtual void StepBack()
    {
        if (lastXpos != wantedX || lastYpos != wantedY)
        {
            // The push count goes down only when the target actually changes back.
            Game.PushesMade--;
            wantedX = lastXpos;
            wantedY = lastYpos;
        }
    }
}
