/*
 * Animates a photo object and a separate head transform each frame from two 0–1 progress values.
 * Showpos follows headcontrol.Instance.CanValidate and, through popcurve, slides both objects
 * sideways. Position follows Show and moves the photo between its off and on poses through
 * movecurve and anglecurve. Start sets the static Instance, which other scripts read for Show.
 */
using UnityEngine;

public class Script_Photo : MonoBehaviour {
    public Vector3 PosOff;
    public Vector3 PosOn;
    public Vector3 RotOff;
    public Vector3 RotOn;
    public AnimationCurve movecurve;
    public AnimationCurve anglecurve;
    public AnimationCurve popcurve;
    public float Position;
    public float showpos;
    public bool Show;
    public static Script_Photo Instance;

    public Vector3 HeadPosOn;
    public Vector3 HeadPosOff;
    public Vector3 HeadRotOn;
    public Vector3 HeadRotOff;

    public Transform head;
    // Use this for initialization
    void Start() {
        Instance = this;

    }

    // Update is called once per frame
    void Update() {
        if (headcontrol.Instance.CanValidate) {
            showpos = Mathf.Min(1.0f, showpos + Time.deltaTime * 2.0f);
            // The head is moved only while validation is possible, so otherwise it keeps its last
            // pose. It shifts three times as far along -x as the photo.
            head.position = HeadPosOff + movecurve.Evaluate(Position) * (HeadPosOn - HeadPosOff) + popcurve.Evaluate(showpos) * -Vector3.right * 3.0f;
            head.rotation = Quaternion.Lerp(Quaternion.Euler(HeadRotOn), Quaternion.Euler(HeadRotOff), 1.0f - Position);
        }
        else {
            showpos = Mathf.Max(0.0f, showpos - Time.deltaTime * 2.0f);
            // Outside the Game state, Show is cleared so the photo slides back to its off pose.
            if (headcontrol.Instance.gameState != GameState.Game)
                Show = false;
        }
        if (Show) {
            Position = Mathf.Min(1.0f, Position + Time.deltaTime * 2.0f);
        }
        else {
            Position = Mathf.Max(0.0f, Position - Time.deltaTime * 2.0f);
        }
        transform.position = PosOff + movecurve.Evaluate(Position) * (PosOn - PosOff) + popcurve.Evaluate(showpos) * -Vector3.right;
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, RotOff.z + anglecurve.Evaluate(Position) * (RotOn.z - RotOff.z)));
    }
}
