/*
 * Places a grid of hair objects on a head by casting rays inward from a fan of directions around
 * this caster. The hairs are kept in HairList in slot order, so every per-slot array (HairZone,
 * hairtint, HairCurrent and each pattern's Pattern) shares one index. In edit mode the mouse
 * paints hairs on and off into HairCurrent, and Read and Paste exchange that array with
 * beardPatterns. In play mode RegenBeard shows a stored pattern and CheckRessemblance scores the
 * visible beard against rayPatterns, which ComputeRayPatterns fills once from Start. Start,
 * RegenBeard, CheckRessemblance, ComputeRayPatterns and the edit-mode part of Update each rebuild
 * the same ray direction per slot, so they stay aligned only while the grid fields keep the values
 * Start used.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Script_BeardCaster : MonoBehaviour
{
	public Transform Hair;
	/// <summary>
	/// One flag per slot telling whether a hair may show there. It needs at least HairNbHeight ×
	/// HairNbWidth entries, because Start and Update index it by slot.
	/// </summary>
	public bool[] HairZone;
    /// <summary>
    /// The pattern being painted in edit mode. Read fills it from a stored pattern and Paste copies
    /// it back.
    /// </summary>
    private bool[] HairCurrent;
	public Transform Head;
    public Transform ParticleHairCut;
	/// <summary>
	/// With these defaults the grid has 9 rows of 31 slots, 279 in all. The space values are
	/// degrees: across rows the angle along transform.right runs from -25 to +25, shifted by
	/// HairDownAdd, and across columns the angle along transform.up runs from -120 to +120.
	/// </summary>
	[HideInInspector] public int HairNbWidth=31;
	[HideInInspector] public int HairNbHeight=9;
	[HideInInspector] public float HairSpaceWidth=120;
	[HideInInspector] public float HairSpaceHeight=25;
	[HideInInspector] public float HairDownAdd=-20;
	/// <summary>
	/// Holds exactly one entry per slot, misses included, so IndexOf on a hair gives its slot.
	/// </summary>
	private List<Transform> HairList = new List<Transform>();
	/// <summary>
	/// Start sets this to the slot count, hidden slots included.
	/// </summary>
	public int HairTotalNumber=0;
	public bool EditMode=true;
    public BeardPattern[] beardPatterns;
    /// <summary>
    /// For each pattern and slot, true where that slot's ray hit a collider tagged "Hair" while the
    /// pattern was shown; ComputeRayPatterns fills it.
    /// </summary>
    public BeardPattern[] rayPatterns;
    /// <summary>
    /// A 1-based index into beardPatterns; 0 or any value past the end disables Read and Paste.
    /// </summary>
    public int PatternEdit;
    /// <summary>
    /// Paste and Read are one-shot requests handled in edit mode by Update, which clears each flag
    /// after acting on it.
    /// </summary>
    public bool Paste;
    public bool Read;
    public int StartBeard;
    public int GoalBeard;
    /// <summary>
    /// A model caster shows GoalBeard on layer 9 instead of StartBeard, keeps white hair, and
    /// neither becomes MainBeard nor computes ray patterns.
    /// </summary>
    public bool Modele = false;

    public Color[] beardcolors;

    public static Script_BeardCaster MainBeard;

    public Material HairColor;
    public Material RefHair;
    /// <summary>
    /// Per-slot spray tint, set to 1 by SetTint and run down to 0 over one second in Update.
    /// </summary>
    float[] hairtint;
	/// <summary>
	/// Start builds HairList in slot order, one hair per slot, so HairList index equals slot index.
	/// </summary>
	void Start()
    {
        if (!Modele)
        {
            MainBeard = this;
        }
        hairtint = new float[HairZone.Length];
        // Each caster works on its own copy of RefHair, so colour and tint changes made here leave
        // RefHair as it is.
        HairColor = (Material) Instantiate(RefHair);
        HairCurrent = new bool[HairZone.Length];
        for (int k = 0; k < HairCurrent.Length; k++)
        {
            HairCurrent[k] = false;
            hairtint[k] = 0;
        }
        HairColor.name = "mescheveux";
        if (Modele)
        {
            HairColor.name = "mescheveux_modele";
        }
        // Outside edit mode the start and goal patterns come from headcontrol.Instance; in edit
        // mode the inspector values stay.
        if (!EditMode)
        {
            StartBeard = headcontrol.Instance.StartBeard;
            GoalBeard = headcontrol.Instance.GoalBeard;
        }
		
		// k2 counts slots row by row, so slot = i × HairNbWidth + j.
		int k2 = 0;
		for (int i = 0; i < HairNbHeight; i++)
		{
			for (int j = 0; j < HairNbWidth; j++)
			{
				Vector3 dir = -transform.forward;
				// Odd rows spread their columns as if one slot shorter, so their step differs.
				// With the defaults, even rows step 240/30 = 8° and odd rows 240/29 ≈ 8.28°, both
				// starting at -120°.
				int rowwidth=HairNbWidth;
				if (i%2!=0)
				{
					rowwidth=HairNbWidth-1;
				}
				if (HairNbHeight>1)
				{
					// The factor is (i - (H-1)/2) / ((H-1)/2). With H = 9, row 0 gives -1 (-25°),
					// row 4 gives 0 and row 8 gives +1 (+25°). The H > 1 test keeps the division
					// away from zero.
					dir = Quaternion.Euler(transform.right* ((-(HairNbHeight-1f)/2f+i)/((HairNbHeight-1f)/2f))*HairSpaceHeight) *dir;
				}
				dir = Quaternion.Euler(transform.right*HairDownAdd)*dir;
				
				if (HairNbWidth>1)
				{
					dir = Quaternion.Euler(transform.up* ((-(rowwidth-1f)/2f+j)/((rowwidth-1f)/2f))*HairSpaceWidth) *dir;
				}
			
				// The ray starts two units out along dir and points back at the caster with length
				// 2, so it reports the first collider between that point and the caster, normally
				// the head surface.
				Ray ray = new Ray(transform.position+dir*2, -dir);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, 2))
				{
					Debug.DrawLine(hit.point, hit.point+dir*0.1f, Color.red);
					Transform thehair = (Transform) Instantiate(Hair);
					thehair.position=hit.point;
					HairList.Add(thehair);
                    // Every hair gets HairColor, so one SetColor or SetFloat on it changes all
                    // hairs still using it.
                    HairList[k2].renderer.material = HairColor;
					thehair.forward=hit.normal;
					if (EditMode )
					{
						// Edit hairs are tagged for the cursor painting in Update and put on layer
						// 8, which Update's debug rays mask out. Their colliders are switched back
						// on at the end of Start.
						thehair.tag="HairEdit";
						thehair.gameObject.layer=8;
						thehair.collider.enabled=false;
					}
					else
					{
                        // Out-of-zone slots keep this tag and stay hidden.
                        if (!HairZone[k2])
                        {
                            thehair.tag = "HeadIcon";
                        }
						thehair.renderer.enabled=false;
						thehair.collider.enabled=false;
						if (!EditMode && HairZone[k2])
						{
							thehair.tag="Hair";
							// The player's head shows StartBeard, while the model shows GoalBeard
							// on layer 9. Either way the pattern needs an entry for this slot.
							if (beardPatterns[StartBeard].Pattern[k2] && !Modele)
							{
								thehair.renderer.enabled=true;

							}
							if (beardPatterns[GoalBeard].Pattern[k2] && Modele)
							{
								thehair.renderer.enabled=true;
                                thehair.gameObject.layer = 9;
							}
						}

					}
					// Parenting keeps the hairs on the head as it moves and rotates.
					thehair.parent=Head.transform;
				}
				else
				{
					// A slot whose ray misses the head still gets a hidden hair at the caster, so
					// HairList keeps one hair per slot.
					Transform thehair = (Transform) Instantiate(Hair);
					thehair.position=transform.position;
					thehair.renderer.enabled=false;
					thehair.collider.enabled=false;
					thehair.parent=Head.transform;
					HairList.Add(thehair);
				}
				
				k2++;
			}
		}
		
		
		// Only visible hairs get colliders, so rays and clicks reach only hairs that are shown.
		if (!EditMode )
		{
			foreach (Transform h in HairList)
			{
				if (h.renderer.enabled)
				{
					h.collider.enabled=true;
				}
			}
		}
		
		HairTotalNumber=k2;
        if (!Modele)
        {
            // ComputeRayPatterns needs HairList filled and restores the beard itself at the end,
            // so it runs after the loop.
            ComputeRayPatterns();
        }
		if (EditMode)
		{
			// Edit mode enables colliders on hidden hairs too, so the cursor ray can find a hidden
			// hair to paint back on.
			foreach (Transform h in HairList)
			{
				h.collider.enabled=true;
			}
		}
	}
	void Update()
    {
        // The H key writes full tint into the shared HairColor, which reaches every hair still
        // using it.
        if (Input.GetKeyDown(KeyCode.H))
        {
            HairColor.SetFloat("_SprayTint", 1f);
        }
        for (int t = 0; t < HairList.Count; t++)
        {
            if (HairZone[t] && hairtint[t] > 0)
            {
                // With tint 1 and 0.02 s frames, the value reaches 0 after 50 frames, about one
                // second. Mathf.Max stops it at exactly 0, so the test below fires once and the
                // loop then skips the slot.
                hairtint[t] = Mathf.Max(0, hairtint[t] - Time.deltaTime);
                HairList[t].renderer.sharedMaterial.SetFloat("_SprayTint", hairtint[t]);
                if (hairtint[t] == 0)
                {
                    HairList[t].renderer.material = HairColor;
                }
            }
        }
		if (EditMode)
		{
            //affiche la tete dans le menu
            headcontrol.IsActive = 1;
            // The editor head is registered with headcontrol every frame while editing.
            headcontrol.Instance.Playing = true;
            headcontrol.Instance.Head = transform.parent;

            if (Read)
            {
                
                //lis les pattern
                if (PatternEdit > 0 && PatternEdit <= beardPatterns.Length)
                {
                    // This copies the pattern's array, so later brush strokes reach the stored
                    // pattern only through Paste.
                    HairCurrent = (bool[]) beardPatterns[PatternEdit-1].Pattern.Clone();
                    Read = false;
                    for (int i = 0; i < HairCurrent.Length;i++ )
                    {
                        HairList[i].renderer.enabled = HairCurrent[i];
                    }
                }
            }

           //renomme le pattern si leur nom ne contient pas leur numeros
            for (int i = 0; i < beardPatterns.Length; i++)
            {
                // Contains is a substring test. At index 0, a name such as "12: x" already
                // contains "1" and is left alone, while "Goatee" becomes "1: Goatee". Once
                // renamed, a name contains its number, so the prefix is added only once.
                if (!beardPatterns[i].Name.Contains((i + 1).ToString()))
                {
                    beardPatterns[i].Name = (1 + i).ToString() + ": " + beardPatterns[i].Name;
                }
            }
			
			int k2 = 0;
			for (int i = 0; i < HairNbHeight; i++)
			{
				for (int j = 0; j < HairNbWidth; j++)
				{
					Vector3 dir = -transform.forward;
					int rowwidth=HairNbWidth;
					if (i%2!=0)
					{
						rowwidth=HairNbWidth-1;
					}
					if (HairNbHeight>1)
					{
						dir = Quaternion.Euler(transform.right* ((-(HairNbHeight-1f)/2f+i)/((HairNbHeight-1f)/2f))*HairSpaceHeight) *dir;
					}
					dir = Quaternion.Euler(transform.right*HairDownAdd)*dir;
					
					if (HairNbWidth>1)
					{
						dir = Quaternion.Euler(transform.up* ((-(rowwidth-1f)/2f+j)/((rowwidth-1f)/2f))*HairSpaceWidth) *dir;
					}
				
					Ray ray = new Ray(transform.position+dir*2, -dir);
					
					RaycastHit hit;
                    // The mask skips layer 8, where Start put the edit hairs, so these rays reach
                    // the head surface. They are drawn blue inside HairZone and red outside.
                    LayerMask mask = 1 << 8;
                    mask = ~mask;
					if (Physics.Raycast(ray, out hit, 2,mask))
					{
						Color tint = Color.red;
						if (HairZone[k2])
						{
							tint=Color.blue;
						}
						Debug.DrawLine(hit.point, hit.point+dir*0.1f,tint);
					}
					k2++;
				}
			}
			
			Ray directioncursor = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit cursorhit;
			if (Physics.Raycast(directioncursor, out cursorhit, 10))
			{
				if (cursorhit.collider.tag=="HairEdit")
				{
					// Holding the right button erases every visible hair the cursor passes over.
					// Holding the left button restores hidden ones, but only in HairZone slots;
					// IndexOf turns the hit hair into its slot.
					if (Input.GetMouseButton(1) && cursorhit.collider.renderer.enabled)
					{
						cursorhit.collider.renderer.enabled=false;
						HairCurrent[HairList.IndexOf(cursorhit.collider.transform)]=false;
                        
					}
					if (Input.GetMouseButton(0) && !cursorhit.collider.renderer.enabled && HairZone[HairList.IndexOf(cursorhit.collider.transform)])
					{
						cursorhit.collider.renderer.enabled=true;
						
						HairCurrent[HairList.IndexOf(cursorhit.collider.transform)]=true;
                        
					}

				}
			}
            if (PatternEdit > 0 && PatternEdit <= beardPatterns.Length)
            {
                if (Paste)
                {
                    // This stores a copy, so later brush strokes leave the pattern as it is.
                    beardPatterns[PatternEdit - 1].Pattern = (bool[]) HairCurrent.Clone();
                    Paste = false;
                }
            }
		}
	}
    /// <summary>
    /// Shows one pattern on the existing hairs without moving them. With forced set, target
    /// replaces both StartBeard and GoalBeard; otherwise both come from headcontrol.Instance. A
    /// non-model caster draws a random colour from beardcolors, which must be non-empty; the int
    /// Range excludes its upper bound, so any entry can come up.
    /// </summary>
    public void RegenBeard(bool forced,int target)
    {
        StartBeard = headcontrol.Instance.StartBeard;
        GoalBeard = headcontrol.Instance.GoalBeard;
        if (forced)
        {
            StartBeard=target;
            GoalBeard = target;
        }
        Color colore = Color.white;
        if (!Modele)
        {
            colore = beardcolors[UnityEngine.Random.Range(0, beardcolors.Length)];
        }

        //applique la couleur a la barbe
        if (!Modele)
        {
            HairColor.SetColor("_HairColor", colore);
        }

        int k2 = 0;
        for (int i = 0; i < HairNbHeight; i++)
        {
            for (int j = 0; j < HairNbWidth; j++)
            {
                Vector3 dir = -transform.forward;
                int rowwidth = HairNbWidth;
                if (i % 2 != 0)
                {
                    rowwidth = HairNbWidth - 1;
                }
                if (HairNbHeight > 1)
                {
                    dir = Quaternion.Euler(transform.right * ((-(HairNbHeight - 1f) / 2f + i) / ((HairNbHeight - 1f) / 2f)) * HairSpaceHeight) * dir;
                }
                dir = Quaternion.Euler(transform.right * HairDownAdd) * dir;

                if (HairNbWidth > 1)
                {
                    dir = Quaternion.Euler(transform.up * ((-(rowwidth - 1f) / 2f + j) / ((rowwidth - 1f) / 2f)) * HairSpaceWidth) * dir;
                }

                HairList[k2].renderer.material = HairColor;
                if (!Modele)
                {
                    // The player's head goes by the pattern alone, not HairZone. Shown hairs get
                    // colliders so rays and clicks can hit them, and hidden ones lose theirs.
                    if (beardPatterns[StartBeard].Pattern[k2])
                    {
                        HairList[k2].renderer.enabled = true;
                        HairList[k2].collider.enabled = true;
                        HairList[k2].localScale = Vector3.one * 0.5f;
                    }
                    else
                    {
                        HairList[k2].renderer.enabled = false;
                        HairList[k2].collider.enabled = false;
                    }
                }
                if (Modele)
                {
                    // The model needs both the pattern and HairZone, and every slot moves to layer
                    // 9 whether shown or not.
                    if (beardPatterns[GoalBeard].Pattern[k2] && HairZone[k2])
                    {
                        HairList[k2].renderer.enabled = true;
                        HairList[k2].localScale = Vector3.one * 0.5f;
                        HairList[k2].gameObject.layer = 9;
                    }
                    else
                    {
                        HairList[k2].renderer.enabled = false;
                        HairList[k2].gameObject.layer = 9;
                    }
                }
                k2++;
            }
        }
    }
    /// <summary>
    /// Scores how closely the visible beard matches GoalBeard and writes the result to Satisfaction
    /// on the parent's Script_HeadRandomizer.
    /// </summary>
    public void CheckRessemblance()
    {
        float bad = 0;
        int k2 = 0;
        float shownhairs = 0;
        float counter = 0;
        //defini s'il y a assez ou pas assez de barbe
        for (int i = 0; i < HairNbHeight; i++)
        {
            for (int j = 0; j < HairNbWidth; j++)
            {
                Vector3 dir = -transform.forward;
                int rowwidth = HairNbWidth;
                if (i % 2 != 0)
                {
                    rowwidth = HairNbWidth - 1;
                }
                if (HairNbHeight > 1)
                {
                    dir = Quaternion.Euler(transform.right * ((-(HairNbHeight - 1f) / 2f + i) / ((HairNbHeight - 1f) / 2f)) * HairSpaceHeight) * dir;
                }
                dir = Quaternion.Euler(transform.right * HairDownAdd) * dir;

                if (HairNbWidth > 1)
                {
                    dir = Quaternion.Euler(transform.up * ((-(rowwidth - 1f) / 2f + j) / ((rowwidth - 1f) / 2f)) * HairSpaceWidth) * dir;
                }

                // Only zone slots count, and shownhairs counts the visible hairs among them.
                if (HairZone[k2])
                {
                    counter++;
                    if (HairList[k2].renderer.enabled)
                    {
                        shownhairs++;
                    }
                    Ray ray = new Ray(transform.position + dir * 2, -dir);
                    RaycastHit hit;
                    // A ray that misses adds nothing to bad.
                    if (Physics.Raycast(ray, out hit, 2))
                    {
                        // && binds tighter than ||, so a slot is bad when its ray hits a "Hair"
                        // where the goal record is false, or hits anything else where it is true.
                        if (hit.collider.tag == "Hair" && rayPatterns[GoalBeard].Pattern[k2] == false || hit.collider.tag != "Hair" && rayPatterns[GoalBeard].Pattern[k2] == true)
                        {
                            bad++;
                        }
                    }
                }
                k2++;
            }
        }
        // The floor of 1 keeps scoring above zero for the division below.
        shownhairs = Mathf.Max(1, shownhairs);

        // scoring grows with the number of shown hairs: 15 shown gives 0.5, 60 gives 2, and 120 or
        // more gives 4.
        float scoring = Mathf.Clamp(shownhairs / 30, 0, 4);

        // Each mismatch costs 2/scoring points. For example, 60 shown and 10 bad gives 100 - 10/2
        // × 2 = 90, and the result is held between 2 and 100.
        transform.parent.GetComponent<Script_HeadRandomizer>().Satisfaction = Mathf.Clamp(100 - bad / scoring * 2, 2, 100);
    }
    /// <summary>
    /// For each pattern r, shows it with RegenBeard(true, r), casts every slot's ray and records
    /// whether it hit a "Hair" collider. The record therefore reflects what the rays actually reach
    /// with that pattern shown. It needs HairList filled by Start, and it ends with
    /// RegenBeard(false, -1), which restores the headcontrol beard and draws a new colour.
    /// </summary>
    public void ComputeRayPatterns()
    {
        rayPatterns = new BeardPattern[beardPatterns.Length];
        for (int r = 0; r < rayPatterns.Length;r++ )
        {
            rayPatterns[r] = new BeardPattern();
            // A new array starts all false, so a zone slot whose ray misses keeps false.
            rayPatterns[r].Pattern = new bool[beardPatterns[r].Pattern.Length];
            RegenBeard(true,r);
            //genere les coordonnees matchées
            int k2 = 0;
            for (int i = 0; i < HairNbHeight; i++)
            {
                for (int j = 0; j < HairNbWidth; j++)
                {
                    Vector3 dir = -transform.forward;
                    int rowwidth = HairNbWidth;
                    if (i % 2 != 0)
                    {
                        rowwidth = HairNbWidth - 1;
                    }
                    if (HairNbHeight > 1)
                    {
                        dir = Quaternion.Euler(transform.right * ((-(HairNbHeight - 1f) / 2f + i) / ((HairNbHeight - 1f) / 2f)) * HairSpaceHeight) * dir;
                    }
                    dir = Quaternion.Euler(transform.right * HairDownAdd) * dir;

                    if (HairNbWidth > 1)
                    {
                        dir = Quaternion.Euler(transform.up * ((-(rowwidth - 1f) / 2f + j) / ((rowwidth - 1f) / 2f)) * HairSpaceWidth) * dir;
                    }

                    Ray ray = new Ray(transform.position + dir * 2, -dir);
                    if (HairZone[k2])
                    {

                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit, 2))
                        {
                            if (hit.collider.tag=="Hair")
                            {
                                rayPatterns[r].Pattern[k2] = true;
                            }
                            else
                            {
                                rayPatterns[r].Pattern[k2] = false;
                            }
                        }
                    }
                    else
                    {
                        rayPatterns[r].Pattern[k2] = false;
                    }
                    
                    k2++;
                }
            }
        }
        RegenBeard(false,-1);
    }
    /// <summary>
    /// Starts the one-second tint fade for one hair. hairchange must be in HairList; otherwise
    /// IndexOf gives -1 and the array access throws.
    /// </summary>
    public void SetTint(Transform hairchange)
    {
        int i = HairList.IndexOf(hairchange);
        hairtint[i] = 1;
    }

    /// <summary>
    /// Picks one random slot over HairZone's length and shows its hair only if that slot is in
    /// HairZone. A call may therefore show nothing, or re-show a hair that is already visible.
    /// </summary>
    public void PopBeard()
    {
        int rand = UnityEngine.Random.Range(0, HairZone.Length);
        if (HairZone[rand])
        {
            HairList[rand].renderer.enabled = true;
            HairList[rand].collider.enabled = true;
            HairList[rand].localScale = Vector3.one * 0.5f;
        }
    }
}
