/*
 * Toggles a sliding panel with a tap. A touch that begins and ends on this object flips isUp, and
 * the Down texture shows while it is pressed. Every frame the object eases toward y = -7 when
 * isUp, or y = -18 otherwise, and the Arrow's local rotation is set to match.
 */
using UnityEngine;

[System.Serializable]
public class OthersMenu : MonoBehaviour
{
    public Transform Arrow;
    public Texture Up;
    public Texture Down;
    private bool canBeClicked;
    public bool isUp;

    public virtual void Update()
    {
        if (Input.touchCount > 0)
        {
            var touch = Input.touches[0];

            var ray = Camera.main.ScreenPointToRay(Input.touches[0].position);

            var hit = new RaycastHit();

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject == gameObject)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        canBeClicked = true;
                        renderer.material.mainTexture = Down;
                    }

                    if (touch.phase == TouchPhase.Ended && canBeClicked)
                    {
                        canBeClicked = false;
                        renderer.material.mainTexture = Up;

                        // Simply inverts isUp.
                        switch (isUp)
                        {
                            case true:
                                isUp = false;
                                break;
                            case false:
                                isUp = true;
                                break;
                        }
                    }
                }
                else
                {
                    // Unlike MenuButton, a ray that hits nothing leaves the press state as it is.
                    // Only another collider or lifting every finger resets it.
                    renderer.material.mainTexture = Up;
                    canBeClicked = false;
                }
            }
        }

        if (Input.touchCount == 0)
        {
            renderer.material.mainTexture = Up;
            canBeClicked = false;
        }

        if (isUp)
        {
            var position = transform.position;
            // The snap within 0.1 ends the Lerp. With factor 10 * deltaTime, about a sixth of the
            // gap closes per frame at 60 frames per second.
            if (Mathf.Abs(transform.position.y - -7) < 0.1f)
                position.y = -7;
            else
                position.y = Mathf.Lerp(transform.position.y, -7, 10 * Time.deltaTime);
            transform.position = position;

            var rotation = Arrow.localRotation;
            rotation.y = 0;
            Arrow.localRotation = rotation;
        }

        if (!isUp)
        {
            var position = transform.position;
            if (Mathf.Abs(transform.position.y - -18) < 0.1f)
                position.y = -18;
            else
                position.y = Mathf.Lerp(transform.position.y, -18, 10 * Time.deltaTime);
            transform.position = position;

            var rotation = Arrow.localRotation;
            rotation.y = 180;
            Arrow.localRotation = rotation;
        }
    }
}
