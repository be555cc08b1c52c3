/*
 * Gives a head a random face: Start saves the rest pose of the brows, eyes and mouth, and
 * RandomizeHead resets to that pose before applying random offsets, scales, tilts and texture
 * cells. It also holds a copy of the skin material shared by the Head and Nose children, which Hit
 * and Heat drive through _HitForce and _hurtpos. Update fades that force and then restores the
 * face cells RandomizeHead chose. Satisfaction starts random and is overwritten by
 * Script_BeardCaster.CheckRessemblance.
 */
using UnityEngine;

public class Script_HeadRandomizer : MonoBehaviour
{
    public Transform LeftBrow;
    public Transform RightBrow;
    public Transform LeftEye;
    public Transform RightEye;
    public Transform Mouth;

    private Quaternion rotLeftBrow;
    private Quaternion rotRightBrow;
    private Quaternion rotLeftEye;
    private Quaternion rotRightEye;
    private Quaternion rotMouth;

    private Vector3 scaleLeftBrow;
    private Vector3 scaleRightBrow;
    private Vector3 scaleLeftEye;
    private Vector3 scaleRightEye;
    private Vector3 scaleMouth;

    private Vector3 posLeftEye;
    private Vector3 posRightEye;
    private Vector3 posLeftBrow;
    private Vector3 posRightBrow;
    private Vector3 posMouth;

    public Material MatEyes;
    public Material MatBrows;
    public Material MatMouth;

    public float MaxTimer=50;
    public float Satisfaction;

    public Material matskin;
    Vector2 eyeskin;
    Vector2 mouthskin;
    Material mouthmat;
    Material eyemat;
    Material browsmat;

	void Start ()
    {
        // These are drawn once per head: timer 30–60 and satisfaction 60–100.
        MaxTimer = Random.Range(30f, 60f);
        Satisfaction = Random.Range(60f, 100f);
        rotLeftBrow = LeftBrow.localRotation;
        rotRightBrow = RightBrow.localRotation;
        rotLeftEye = LeftEye.localRotation;
        rotRightEye = RightEye.localRotation;
        rotMouth = Mouth.localRotation;

        scaleLeftBrow = LeftBrow.localScale;
        scaleRightBrow = RightBrow.localScale;
        scaleLeftEye = LeftEye.localScale;
        scaleRightEye = RightEye.localScale;
        scaleMouth = Mouth.localScale;

        posLeftBrow = LeftBrow.localPosition;
        posRightBrow = RightBrow.localPosition;
        posLeftEye = LeftEye.localPosition;
        posRightEye = RightEye.localPosition;
        posMouth = Mouth.localPosition;

        RandomizeHead();


        
        // The copy goes to both Head and Nose as sharedMaterial, so one SetFloat changes both.
        matskin = (Material) Instantiate(transform.FindChild("Head").renderer.material);
        transform.FindChild("Head").renderer.sharedMaterial=matskin;
        transform.FindChild("Nose").renderer.sharedMaterial = matskin;
	}
    void Update()
    {
       
       

        if (matskin.GetFloat("_HitForce") > 0)
        {
            // The force falls by 3 per second, so Hit's 1 reaches 0 in about a third of a second
            // and Heat's 0.2 in about 0.07 s. On the frame it reaches 0, the eye and mouth cells
            // saved by RandomizeHead come back.
            matskin.SetFloat("_HitForce", Mathf.Max(0, matskin.GetFloat("_HitForce") - Time.deltaTime * 3));
            if (matskin.GetFloat("_HitForce") <= 0) 
            {
                mouthmat.SetTextureOffset("_MainTex", mouthskin);
                eyemat.SetTextureOffset("_MainTex", eyeskin);
            }
        }
        if (Input.GetKeyDown (KeyCode.X))
        {
            RandomizeHead();
        }
        transform.FindChild("Head").renderer.sharedMaterial = matskin;
    }
    public void RandomizeHead()
    {
        // Resetting first stops repeated calls, such as from the X key, from stacking on earlier
        // offsets.
        LeftBrow.localRotation = rotLeftBrow;
        RightBrow.localRotation = rotRightBrow;
        LeftEye.localRotation = rotLeftEye;
        RightEye.localRotation = rotRightEye;
        Mouth.localRotation = rotMouth;

        LeftBrow.localScale = scaleLeftBrow;
        RightBrow.localScale = scaleRightBrow;
        LeftEye.localScale = scaleLeftEye;
        RightEye.localScale = scaleRightEye;
        Mouth.localScale = scaleMouth;

        LeftBrow.localPosition = posLeftBrow;
        RightBrow.localPosition = posRightBrow;
        LeftEye.localPosition = posLeftEye;
        RightEye.localPosition = posRightEye;
        Mouth.localPosition = posMouth;



        float Eyescale = Random.Range(0.6f, 1f);
        float Mouthscale = Random.Range(0.6f, 1.2f);
        float BrowScale = Random.Range(0.6f, 1.1f);
        float BrowRot = Random.Range(-30f, 30f);
        float EyeRot = Random.Range(-30f, 30f);
        // Offsets are divided by 10, so the eyes move between -0.06 and 0.03 along right and ±0.05
        // along up.
        Vector2 EyePos = new Vector2(Random.Range(-0.6f, 0.3f), Random.Range(-0.5f, 0.5f)) / 10;
        Vector2 BrowPos = new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(-0.6f, 0.3f)) / 10;
        Vector2 MouthPos = new Vector2(0, Random.Range(-0.5f, 0.5f) / 10);


        LeftEye.position += LeftEye.right * EyePos.x + LeftEye.up * EyePos.y;
        // The right side uses the negated right vector here and negated angles below, so each pair
        // stays mirrored.
        RightEye.position += -RightEye.right * EyePos.x + RightEye.up * EyePos.y;
        LeftBrow.position += LeftBrow.right * BrowPos.x + LeftBrow.up * BrowPos.y;
        RightBrow.position += -RightBrow.right * BrowPos.x + RightBrow.up * BrowPos.y;
        Mouth.position += MouthPos.y * Mouth.forward;

        LeftBrow.localScale *= BrowScale;
        LeftEye.localScale *= Eyescale;
        RightBrow.localScale *= BrowScale;
        RightEye.localScale *= Eyescale;

        Mouth.localScale *= Mouthscale;

        LeftBrow.RotateAround(LeftBrow.position, LeftBrow.forward, BrowRot);
        RightBrow.RotateAround(RightBrow.position, RightBrow.forward, -BrowRot);
        LeftEye.RotateAround(LeftEye.position, LeftEye.forward, EyeRot);
        RightEye.RotateAround(RightEye.position, RightEye.forward, -EyeRot);
        // The material copies are made on the first call; later calls reuse them.
        if (mouthmat == null)
        {
           mouthmat=(Material) Instantiate(MatMouth);
        eyemat=(Material) Instantiate(MatEyes);
        browsmat = (Material)Instantiate(MatBrows);
        }

        do
        {
            // Random.Range with ints excludes 4, so each axis is 0, 0.25, 0.5 or 0.75, one cell of
            // a 4×4 sheet. The mouth rerolls (0,0) and the eyes reroll (0.25,0.25), the cells Hit
            // shows, so a resting face never uses them.
            mouthmat.SetTextureOffset("_MainTex", new Vector2(Random.Range(0, 4) / 4f, Random.Range(0, 4) / 4f));
        } while (mouthmat.GetTextureOffset("_MainTex") == new Vector2(0, 0));

        do
        {
            eyemat.SetTextureOffset("_MainTex", new Vector2(Random.Range(0, 4) / 4f, Random.Range(0, 4) / 4f));
        } while (eyemat.GetTextureOffset("_MainTex") == new Vector2(0.25f, 0.25f));
         browsmat.SetTextureOffset("_MainTex", new Vector2(Random.Range(0, 4) / 4f, Random.Range(0, 4) / 4f));

        // These are saved for Update to restore after a hit.
        eyeskin = eyemat.GetTextureOffset("_MainTex");
        mouthskin = mouthmat.GetTextureOffset("_MainTex");

        Mouth.renderer.material = mouthmat;
        LeftEye.renderer.material = eyemat;
        RightEye.renderer.material = eyemat;
        LeftBrow.renderer.material = browsmat;
        RightBrow.renderer.material = browsmat;
    }
    /// <summary>
    /// Marks the hurt spot, sets full force and shows the hurt cells until Update fades the force
    /// out. It relies on RandomizeHead having created eyemat and mouthmat, which Start ensures.
    /// </summary>
    public void Hit(Vector3 pos)
    {
        matskin.SetVector("_hurtpos", pos);
        matskin.SetFloat("_HitForce", 1);
        eyemat.SetTextureOffset("_MainTex", new Vector2(0.25f,0.25f));
        mouthmat.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
    }
    /// <summary>
    /// A milder mark that leaves the face cells unchanged.
    /// </summary>
    public void Heat (Vector3 pos)
        {
        matskin.SetVector("_hurtpos", pos);
        matskin.SetFloat("_HitForce", 0.2f);
    
        }
    
}
