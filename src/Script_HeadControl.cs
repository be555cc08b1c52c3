/*
 * Lets the player spin a head by dragging on empty space and remove hairs by clicking them, and
 * replays a squash-and-stretch scale whenever Space is pressed.
 */
using UnityEngine;

public class Script_HeadControl : MonoBehaviour
{
    public Vector3 lastmousepos=Vector3.zero;
    public bool Grabbing = false;
    public Transform Head;

    public float RotateAngle = 0;

    public float HeadAppear = 1;

    public AnimationCurve HeadStretch;

    int HairNumber = 0;

	void Start ()
    {
       
	}
	
	void Update ()
    {
        // HeadAppear climbs from 0 to 1 in half a second. The x and z scales shrink and y grows by
        // the curve's value, so a curve ending at 0 returns the head to scale 1.
        HeadAppear = Mathf.Min(1,HeadAppear+Time.deltaTime*2);
        Head.localScale = new Vector3(1 - HeadStretch.Evaluate(HeadAppear), 1 + HeadStretch.Evaluate(HeadAppear), 1 - HeadStretch.Evaluate(HeadAppear));
        if (Input.GetKeyDown(KeyCode.Space))
        {
            HeadAppear = 0;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButton(0))
        {
            if (!Grabbing)
            {
                RaycastHit hit;
                // A press on a "Hair" hides it and disables its collider, and a press that hits
                // nothing starts a drag.
                if (Physics.Raycast(ray, out hit, 100))
                {
                    if (hit.collider.tag == "Hair" && Input.GetMouseButtonDown(0))
                    {
                        hit.collider.enabled=false;
                        hit.transform.renderer.enabled = false;
                        HairNumber--;
                    }
                }
                else
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        Grabbing=true;
                        lastmousepos=Input.mousePosition;
                    }
                }
            }
            else
            {
                // Dragging 28 pixels left adds 2°, capped at ±3° per frame.
                RotateAngle+=Mathf.Max(-3,Mathf.Min(3,(lastmousepos.x-Input.mousePosition.x)/14));
				lastmousepos=Input.mousePosition;
            }
            

        }
        else
        {
            if (Grabbing)
            {
                Grabbing = false;
            }
        }

		Head.RotateAround(Head.position, Vector3.up, RotateAngle);
        // The spin loses a tenth each frame: 3° → 2.7° → 2.43°.
        RotateAngle += -RotateAngle/10;

	}

}
