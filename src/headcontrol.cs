/*
 * Runs a barber game from the camera object: every frame Update animates the scene, counts down
 * the round timer, slides the client head into place and turns mouse raycasts into scissor taps,
 * held razor strokes, spraying, coin pickups or clicks on icons. Game flow lives in shared fields,
 * mainly gameState, Playing, Validated, headcheck, HeadSwiping and HeadSwipePos. A head swipe that
 * finishes with headcheck at -1 starts a round through RestartRound. Validate or an expired Timer
 * moves to ShowResults, where the satisfaction gauge fills and the client either pays out coins or
 * triggers PlayLifeDamage. UpdateLifeDamage then starts the next client or runs the Destruction
 * sequence into game over, and Reset returns everything to the menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class headcontrol : MonoBehaviour
{
    /// <summary>
    /// Target yaw in degrees for the head. Dragging the background wraps it into 0..360, and the
    /// head's real rotation eases toward it each frame.
    /// </summary>
    public float headrotate = 180f;
    /// <summary>
    /// True while the player drags the background to spin the head. While set, cutting and clicking
    /// input is skipped.
    /// </summary>
    public bool grab;
    public Vector3 lastmousepos;
    public Transform textbox;
    public Transform HeadPrefab;
    public Transform Icons;
    public Transform FailIcon;
    public Transform ValidIcon;
    public Transform IconSelect;
    public Transform Head;
    public Transform RefHead;
    public Transform BeardCaster;
    public Transform CoinPrefab;
    public float headappear;
    public AnimationCurve headbounce;
    public int nbhair;
    public bool pressed;
    /// <summary>
    /// Seconds the left button has been held. Once it reaches TimerScissorLimit a hold counts as a
    /// razor stroke; below it, releasing the button counts as a single scissor tap.
    /// </summary>
    public float timer;
    public float TimerScissorLimit = 1000f;
    private float timecompteur = 10f;
    public GUIText compteur;
    public GUIText score;
    private int nbscore;
    public GUIText info;
    private bool gameover;
    public bool Spray;
    public GameObject barbe;
    private int nbclones;
    private int idclone;
    public GameState gameState;
    public TransitionGo transitionGo;
    public float Transition;
    public static headcontrol Instance;
    public bool HeadsGenerated;
    public bool PresentationDone;
    public bool Playing;
    /// <summary>
    /// Horizontal index of the client head in IconList terms. -1 means no client is placed yet, and
    /// a swipe that ends at -1 starts a new round.
    /// </summary>
    public float Difficulty;
    public bool HeadSwiping;
    /// <summary>
    /// Progress of the current head swipe, from 0 to 1. It feeds BodySwipeCurve and BodyTiltCurve
    /// and is reset to 0 when a swipe ends.
    /// </summary>
    public float HeadSwipePos;
    /// <summary>
    /// Signed number of head spacings the current swipe travels; its sign also picks the tilt
    /// direction.
    /// </summary>
    public float HeadDistance;
    public AnimationCurve BodySwipeCurve;
    public AnimationCurve BodyTiltCurve;
    public Gradient TimerColor;
    public Vector3 StartCamPos;
    [HideInInspector]
    public bool CanValidate;
    public Transform HairCutParticle;
    public Transform SparkleParticle;
    public Transform SprayParticle;
    public Transform CutParticle;
    public Transform PainParticle;
    public Transform MoneyParticle;
    /// <summary>
    /// Displayed satisfaction, 0 to 100, which climbs toward the head's real Satisfaction value
    /// during results and drives the gauge height.
    /// </summary>
    public float SatisfactionShow;
    public bool Validated;
    public int StartBeard;
    public int GoalBeard;
    private bool SpraySound;
    public bool ZoomFov;
    public Vector3 LookAtPos;
    public float CoinTimer;
    public Transform CoinHighLight;
    public float CoinAlpha;
    /// <summary>
    /// Number of clients presented so far. It selects the round time from TimeCurve and the music
    /// pitch, and from 5 upward it enables random events.
    /// </summary>
    public int Round;
    public Transform PhotoCam;
    public AudioClip[] Musics;
    /// <summary>
    /// Stabs on the current client, used as the index into the three bloodparticles. Reaching 3
    /// triggers PlayLifeDamage, which sets it back to 0, so it stays a valid index.
    /// </summary>
    public int ClientHurtTimes;
    public bool ShowLifeDamage;
    private Transform warning;
    private Transform reason;
    private float showwarning;
    private float showreason;
    public AnimationCurve warningpop;
    private float warningangle;
    public Texture reason1;
    public Texture reason2;
    [HideInInspector]
    public float LifeAnimShine;
    public float Shake;
    public Transform[] bloodparticles;
    public int BestScore;
    public Transform[] mouches;
    public Vector3[] MinePositions;
    /// <summary>
    /// Current mine waypoint index into MinePositions, or -1 when the mine is not patrolling. It
    /// wraps modulo 4, so MinePositions needs at least four entries.
    /// </summary>
    public int MinePos;
    public Transform MineTransform;
    public bool MineActive;
    /// <summary>
    /// Newspaper raise amount: 0 is fully down and hidden, 1 is fully up. Each scissor tap lowers
    /// it, and UpdateEvents uses it to place the paper between newspaperdown and newspapertop.
    /// </summary>
    private float NewsPaperHeight;
    public Transform NewsPaper;
    public float newspapertop;
    public float newspaperdown;
    public Transform Morve;
    public bool MorveShow;
    public float MorveAppear;
    /// <summary>
    /// Side event for the current round, picked in RestartRound and acted on each frame by
    /// UpdateEvents.
    /// </summary>
    private EventType Event = EventType.Null;
    public int MyScore;
    /// <summary>
    /// Maps Round to the seconds allowed for that client.
    /// </summary>
    public AnimationCurve TimeCurve;
    public List<GameObject> liste = new List<GameObject>();
    public bool ShowTutorial = true;
    /// <summary>
    /// Index of the selected icon in IconList and of the head's slot, or -1 when no client is
    /// placed.
    /// </summary>
    public int headcheck = -1;
    public float HeadSpacement = 6;
    public List<Transform> IconList = new List<Transform>();
    public float Timer = 1000;
    public float SprayRange = 0.2f;
    public float SprayForce = 3;
    public float RasorRange = 0.2f;
    public float FOV = 60f;
    public Vector3 LastLookPoint = Vector3.zero;
    public bool ShowInterPub;
    public Transform GodRays;
    private float Popbeardtimer;
    public Transform[] tubes;
    public bool ShowTubes;
    public Material MatGauge;
    private Vector3[] MoucheSpeed = new Vector3[3];
    private Vector3[] MoucheTarget = new Vector3[3];
    private bool[] MoucheKilled = new bool[3];
    public Color colmenu1;
    public Color colmenu2;
    public Color colgame1;
    public Color colgame2;
    public Color colresult1;
    public Color colresult2;
    /// <summary>
    /// Coins spawned on a successful result. Each is removed from this list when it is picked up or
    /// falls below y -10.
    /// </summary>
    private List<Transform> Coins = new List<Transform>();
    public float MaxCoinTimer = 1.5f;
    [HideInInspector]
    public int Life = 3;
    /// <summary>
    /// -1 means the game-over sequence has not started; 0 or more counts the seconds since it
    /// started.
    /// </summary>
    public float Destruction = -1f;
    public Material backmat;
    void Start()
    {
        // Round is 0 here, so the first client gets the time at the start of TimeCurve.
        Timer = TimeCurve.Evaluate(Round);
        for (var i = 0; i < 3; i++)
        {
            MoucheSpeed[i] = Vector3.zero;
            // Each fly starts out aiming at its own position, so it stays still until UpdateEvents
            // gives it a new target.
            MoucheTarget[i] = mouches[i].position;
            MoucheKilled[i] = false;
        }
        for (int j = 0; j < 3; j++)
        {
            bloodparticles[j].GetComponent<ParticleSystem>().Stop();
            // Unused blood emitters are parked far to the right, 100 units out, until a stab moves
            // one onto the head.
            bloodparticles[j].transform.position = Vector3.right * 100;
        }
        // The warning and reason panels are looked up by object name, so the scene must contain
        // objects named exactly Warning and Reason.
        warning = GameObject.Find("Warning").transform;
        reason = GameObject.Find("Reason").transform;
        PhotoCam.GetComponent<AudioSource>().clip = Musics[0];
        PhotoCam.GetComponent<AudioSource>().Play();
        LookAtPos = transform.position + Vector3.forward;
        StartBeard = UnityEngine.Random.Range(0, BeardCaster.GetComponent<Script_BeardCaster>().beardPatterns.Length);
        // Keeps drawing until the goal beard differs from the start beard, so the beard caster
        // needs at least two patterns or this loop never ends.
        do
        {
            GoalBeard = UnityEngine.Random.Range(0, BeardCaster.GetComponent<Script_BeardCaster>().beardPatterns.Length);
        } while (GoalBeard == StartBeard);
        // Stored before anything shakes the camera. Shake and the results transition offset the
        // camera from this point.
        StartCamPos = transform.position;
        Instance = this;
        info.text = string.Empty;
    }

    void OnMouseDown()
    {
        pressed = true;
        // Adds one frame's delta to the hold timer on the press frame; the hold timer keeps
        // growing in Update for as long as the button stays down.
        timer += UnityEngine.Time.deltaTime;
    }

    void Update()
    {

        if (gameState == GameState.Launcher)
        {
            // Each state fades the background toward its own colours.
            ColorFade(colmenu1, colmenu2);
        }
        if (gameState == GameState.Game)
            ColorFade(colgame1, colgame2);
        if (gameState == GameState.ShowResults)
            ColorFade(colresult1, colresult2);

        // Maps satisfaction 0..100 onto a gauge height of 0.5..1.05; for example, 50 gives 0.775.
        MatGauge.SetFloat("_height", Mathf.Lerp(0.5f, 1.05f, SatisfactionShow / 100));
        for (int i = 0; i < 2; i++)
        {
            if (gameState == GameState.ShowResults)
            {
                // Each tube keeps its side (the sign of x) and eases a thirtieth of the way per
                // frame toward x ±0.5 during results, or toward ±2 otherwise, which slides the
                // tubes in and out.
                tubes[i].position += (new Vector3(Mathf.Sign(tubes[i].position.x) * 0.5f, tubes[i].position.y, tubes[i].position.z) - tubes[i].position) / 30;
            }
            else
            {
                tubes[i].position += (new Vector3(Mathf.Sign(tubes[i].position.x) * 2, tubes[i].position.y, tubes[i].position.z) - tubes[i].position) / 30;
            }
        }
        // The god rays spin at 100 degrees per second about their own forward axis.
        GodRays.RotateAround(GodRays.position, GodRays.forward, Time.deltaTime * 100);
        Color c = GodRays.renderer.material.GetColor("_TintColor");
        if (gameState == GameState.ShowResults)
        {
            // During results the rays' tint alpha rises at 1 per second up to 0.5; in any other
            // state it falls back to 0 at the same rate.
            if (c.a < 0.5f)
            {
                c = new Color(c.r, c.g, c.b, Mathf.Min(0.5f, c.a + Time.deltaTime));
                GodRays.renderer.material.SetColor("_TintColor", c);
            }
        }
        else
        {
            if (c.a > 0f)
            {
                c = new Color(c.r, c.g, c.b, Mathf.Max(0f, c.a - Time.deltaTime));
                GodRays.renderer.material.SetColor("_TintColor", c);
            }
        }
        UpdateEvents();
        // Shake decays at 1 per second, and the camera jitters within a sphere of radius Shake ×
        // 0.2 around StartCamPos. On the frame Shake reaches 0 the offset is zero, so the camera
        // lands exactly back on StartCamPos.
        if (Shake > 0)
        {
            Shake = Mathf.Max(0, Shake - Time.deltaTime);
            transform.position = StartCamPos + UnityEngine.Random.insideUnitSphere * Shake * 0.2f;
        }

        UpdateLifeDamage();
        if (Playing)
        {
            // Swaps the menu music for the game music once, the first frame Playing is true while
            // the menu clip is still loaded.
            if (PhotoCam.GetComponent<AudioSource>().clip == Musics[0])
            {
                PhotoCam.GetComponent<AudioSource>().clip = Musics[1];
                PhotoCam.GetComponent<AudioSource>().Play();
                PhotoCam.GetComponent<AudioSource>().pitch = 0.8f;
            }
        }
        // The client head is instantiated lazily on the first Update instead of in Start.
        if (!HeadsGenerated)
        {
            HeadsGenerated = true;
            GenerateHeads();
        }
        // The coin highlight fades a tenth of the way per frame toward full while coins are
        // flowing or life damage is shown, and toward zero otherwise. Its material gets half of
        // that alpha.
        if (CoinTimer > 0 || ShowLifeDamage)
        CoinAlpha += (1 - CoinAlpha) / 10;
        else
        CoinAlpha += (-CoinAlpha) / 10;
        Color cc = CoinHighLight.renderer.material.GetColor("_Color");
        CoinHighLight.renderer.material.SetColor("_Color", new Color(cc.r,cc.g,cc.b,CoinAlpha/2));

        // The round clock runs only during unvalidated play with the tutorial closed.
        if (Playing && !Validated && !ShowTutorial)
        {
            Timer = Mathf.Max(0, Timer - Time.deltaTime);
            // Timer has already been reduced here, so this compares it with its value one more
            // frame ahead. The tick therefore plays on the frame just before a whole second is
            // crossed; for example, 3.01 with a delta of 0.02 would drop to 2.99.
            if (Mathf.Floor(Timer) != Mathf.Floor(Timer - Time.deltaTime))
            {
                Sound.Manager.ClockTick.Play(transform.position);
            }

            // The exact comparison works because Mathf.Max clamps Timer to exactly 0. Running out
            // of time validates the round just like the button does.
            if (Timer == 0) 
            {
                Validated = true;
                Sound.Manager.GameEnd.Play(transform.position);
                gameState = GameState.ShowResults;
            }
        }
        // ZoomFov is set by a held razor stroke later in the same Update, so zooming takes effect
        // the next frame and ends as soon as the hold stops. While zoomed, the FOV moves 1/500 of
        // the way toward 40 and the look point 1/600 toward the last hit; otherwise they return
        // toward 60 and straight ahead at 1/25 and 1/20.
        if (ZoomFov && Playing && gameState == GameState.Game)
        {
            FOV = (FOV + ((40f - FOV) / 500));
            LookAtPos = (LookAtPos + (LastLookPoint - LookAtPos) / 600f);
            ZoomFov = false;
        }
        else
        {
            FOV = (FOV + ((60 - FOV) / 25));
            LookAtPos = (LookAtPos + ((transform.position + Vector3.forward) - LookAtPos) / 20);
        }
        transform.forward = LookAtPos - transform.position;
        GetComponent<Camera>().fieldOfView = FOV;
        // The spray sound only starts when a hair was sprayed on the previous frame (SpraySound),
        // and the flag is cleared every frame. Releasing the button pauses the sound and turns off
        // spray emission.
        if (Input.GetMouseButton(0) && Spray)
        {
            if (!GetComponent<AudioSource>().isPlaying&&SpraySound)
            {
                GetComponent<AudioSource>().Play();
            }
            SpraySound = false;

        }
        else
        {
            if (GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Pause();
            }
            if (SprayParticle.GetComponent<ParticleSystem>().isPlaying)
            {
                SprayParticle.GetComponent<ParticleSystem>().enableEmission = false;
            }
        }
        // The spray's two child particle systems copy the parent's emission state, so the
        // particles listed above switch them too.
        SprayParticle.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = SprayParticle.GetComponent<ParticleSystem>().enableEmission;
        SprayParticle.transform.GetChild(1).GetComponent<ParticleSystem>().enableEmission = SprayParticle.GetComponent<ParticleSystem>().enableEmission;
        // Removes at most one fallen coin per frame. The break avoids skipping the element that
        // shifts into slot i after RemoveAt.
        for (int i = 0; i < Coins.Count; i++)
        {
            Vector3 pos = Coins[i].transform.position;
            if (pos.y < -10)
            {
                Destroy(Coins[i].gameObject);
                Coins.RemoveAt(i);
                break;
            }
        }
        for (int a = 0; a < IconList.Count; a++)
        {
            if (IconList.Count != 1)
            {
                // Icons are centred around x 0 with a spacing of 0.4 − 0.04·n. For example, with
                // three icons the spacing is 0.28 and they ease toward x −0.28, 0 and 0.28. A
                // single icon is never moved.
                IconList[a].position += (new Vector3((-(IconList.Count - 1f) / 2f + a) * (0.4f - IconList.Count * 0.04f), IconList[a].position.y, IconList[a].position.z) - IconList[a].position) / 10f;
            }
            if (headcheck == a)
            {
                // The selection marker eases toward the selected icon, offset slightly in front of
                // and above it.
                IconSelect.position += ((IconList[a].position - IconList[a].forward * 0.02f + IconList[a].up * 0.09f) - IconSelect.position) / 10f;
                IconSelect.localScale = Vector3.one * 0.1f;
            }
        }
        // Validation is possible only while playing with time left and the round not yet
        // validated. The swipe code and the end of Update can still clear it again this frame.
        if(Playing)
        {
            if (Timer > 0 && !Validated)
            {
                CanValidate = true;
            }
            else
            {
                CanValidate = false;
            }
        }
        else
        {
            CanValidate = false;
        }

        // Head x is headcheck·HeadSpacement plus the swipe curve scaled by HeadDistance spacings.
        // HeadSwipePos grows by 1.5 per second, so a swipe lasts about 0.67 seconds, and the body
        // tilts up to 80 degrees toward the direction of travel.
        if (HeadsGenerated && gameState == GameState.Game && HeadSwiping)
        {
            HeadSwipePos = Mathf.Min(1, HeadSwipePos + Time.deltaTime * 1.5f);
            Head.transform.position = new Vector3(headcheck * HeadSpacement + BodySwipeCurve.Evaluate(HeadSwipePos) * HeadDistance * HeadSpacement, Head.transform.position.y, Head.transform.position.z);
            {
                var euler = Head.transform.rotation.eulerAngles;
                Head.transform.rotation = Quaternion.Euler(new Vector3(euler.x, euler.y, 80 * BodyTiltCurve.Evaluate(HeadSwipePos) * Mathf.Sign(HeadDistance)));
            }
            // A finished swipe starts play. A swipe that ends with a client in place counts a new
            // Round. A swipe that ends with headcheck at -1 immediately chains a second swipe to
            // slot 0 and randomizes the client through RestartRound, so Round is counted when that
            // second swipe lands.
            if (HeadSwipePos == 1)
            {
                PresentationDone = true;
                Playing = true;
                HeadSwiping = false;
                HeadSwipePos = 0;
                Script_Photo.Instance.Show = true;
                if (headcheck != -1)
                {
                    // Pitch uses Round before the increment. For example, Round 4 gives 0.8 + 0.2
                    // = 1.0, and the added amount is capped at 1.2.
                    PhotoCam.GetComponent<AudioSource>().pitch = 0.8f + Mathf.Clamp(Round * 0.05f, 0, 1.2f);
                    if (Round == 0)
                    {
                        Sound.Manager.GameBegin.Play(transform.position);
                    }
                    else
                    {
                        Sound.Manager.NextClient.Play(transform.position);
                    }
                    Round++;
                }
                if (headcheck == -1)
                {
                    gameState = GameState.Game;
                    HeadDistance = 1;
                    headcheck = 0;
                    HeadSwiping = true;
                    HeadSwipePos = 0;
                    RestartRound();
                }
            }
            else
            {
                CanValidate = false;
            }
        }
        UpdateTransition();

        // Results wait until the interface gauge has fully appeared. The likeness check runs only
        // while the displayed value is still 0.
        if (gameState == GameState.ShowResults && InterfaceScript.satisfactiongauge.Position == 1f)
        {
            headrotate = 180f;
            if (SatisfactionShow == 0)
            {
                Head.FindChild("BeardCaster").GetComponent<Script_BeardCaster>().CheckRessemblance();
            }
            // Won records whether the gauge had already reached its target before this frame's
            // step, so the end-of-fill sounds and payout below fire only on the single frame it
            // arrives.
            bool Won = false;
            if (SatisfactionShow == Head.GetComponent<Script_HeadRandomizer>().Satisfaction)
            {

                Won = true;
            }
            // Plays a fill sound each time the displayed value crosses a multiple of 5. It rises
            // at 70 points per second and the pitch grows with it.
            if (Mathf.Floor(SatisfactionShow / 5f) != Mathf.Floor(Mathf.Min(Head.GetComponent<Script_HeadRandomizer>().Satisfaction, SatisfactionShow + Time.deltaTime * 70) / 5f))
            {
                Sound.Manager.Satisfactionfill.Play(transform.position,0.8f+SatisfactionShow/100);
            }
            SatisfactionShow = Mathf.Min(Head.GetComponent<Script_HeadRandomizer>().Satisfaction, SatisfactionShow + Time.deltaTime * 70);
       
            // A real score above 60 counts as success and pays coins; 60 or below buzzes. Timer is
            // reset here for the next client. If the real Satisfaction is 0, Won is already true
            // on the first frame, so this block is skipped and only the life-damage check below
            // runs.
            if (SatisfactionShow == Head.GetComponent<Script_HeadRandomizer>().Satisfaction && !Won)
            {
                if (SatisfactionShow > 60)
                {
                    SparkleParticle.GetComponent<ParticleSystem>().Play();
                    Sound.Manager.GaugeFull.Play(transform.position);
                    Sound.Manager.children.Play(transform.position, 1.2f);
                }
                else
                {
                    Sound.Manager.buzzer.Play(transform.position);
                }
                CoinTimer = MaxCoinTimer;
                Timer = TimeCurve.Evaluate(Round);
            }
            if (SatisfactionShow == Head.GetComponent<Script_HeadRandomizer>().Satisfaction)
            {
                if (CoinTimer > 0f && SatisfactionShow > 60)
                {
                    // Spawns a coin each time CoinTimer crosses a tenth of a second, but only
                    // while it is above 1. With the default MaxCoinTimer of 1.5 that is roughly
                    // the first half second, about five coins.
                    if (Mathf.Floor(CoinTimer * 10) != Mathf.Floor((CoinTimer - Time.deltaTime) * 10))
                    {
                        if (CoinTimer > 1f)
                        {
                            Coins.Add((Transform)Instantiate(CoinPrefab));
                            Coins[Coins.Count - 1].transform.position = new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), 0.2f, -2f);
                            Coins[Coins.Count - 1].rigidbody.velocity = new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(3f, 4f), UnityEngine.Random.Range(-0.2f, 0.2f));
                            Coins[Coins.Count - 1].rigidbody.rotation = (Quaternion.Euler(new Vector3(UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f))));
                            Coins[Coins.Count - 1].rigidbody.angularVelocity = new Vector3(UnityEngine.Random.Range(-45f, 45f), UnityEngine.Random.Range(-45f, 45f), 0f);
                        }
                    }
                    CoinTimer = Mathf.Max(0, CoinTimer - Time.deltaTime);
                    // When the payout time runs out, the head swipes away with headcheck at -1,
                    // which brings in the next client once the swipe ends.
                    if (CoinTimer == 0)
                    {
                        gameState = GameState.Game;
                        HeadDistance = 1;
                        headcheck = -1;
                        HeadSwiping = true;
                        HeadSwipePos = 0;
                    }
                }
            
                // A result of 60 or less costs a life once; the ShowLifeDamage flag stops it
                // repeating on later frames.
                if(SatisfactionShow<=60 && !ShowLifeDamage)
                {
                    PlayLifeDamage();
                    reason.renderer.material.SetTexture("_MainTex",reason1);
                }
            }
        }
        // Input, head scaling and head rotation all pause while the life-damage panel is showing.
        if (IsActive == 1 && !ShowLifeDamage)
        {
            if (timecompteur <= 0f)
            {
                gameover = true;
                compteur.text = "Trop tard !";
                info.text = "Game Over";
                score.text = "Votre score est : " + nbscore;
            }
            float lastappear = headappear;
            bool changed = false;
            // headappear climbs at 2 per second. A stab resets it to 0, so the head squashes along
            // headbounce and gets its colliders back 0.5 seconds later, when it reaches 1.
            headappear = Mathf.Min(1, headappear + Time.deltaTime * 2);
            if (headappear != lastappear)
            {
                changed = true;
                if (headappear == 1f)
                {
					EnableCollider();
                }
            }
            if (Head != null)
            {
                if(changed)
                Head.localScale = new Vector3(1 + headbounce.Evaluate(headappear), 1 - headbounce.Evaluate(headappear), 1 + headbounce.Evaluate(headappear));
            }
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
            if (!grab && Playing)
            {
				// The mask hits every layer except layer 10.
				LayerMask layerMask = (1 << 10);
				layerMask = ~layerMask;
                if (Input.GetMouseButton(0) && timer >= TimerScissorLimit && !Spray)
                {
                    ZoomFov = true;
                }
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 1000f, layerMask))
                {
                    // The zoom target updates only for hits within 20 degrees of world forward, so
                    // the camera does not drift toward points at the edge of the view.
                    if (Vector3.Angle(hit.point - transform.position, Vector3.forward) < 20f)
                    {
                        LastLookPoint = hit.point;
                    }
                    Debug.DrawLine(hit.point, ray.origin, Color.red);
                    Debug.DrawLine(hit.point + Vector3.right * 0.3f, hit.point - Vector3.right * 0.3f, Color.red);
                    Debug.DrawLine(hit.point + Vector3.up * 0.3f, hit.point - Vector3.up * 0.3f, Color.red);
                    // An action happens on a short-click release (scissor tap), on every frame of
                    // a hold past the limit (razor), or on every frame the button is down while
                    // spraying.
                    if (((Input.GetMouseButtonUp(0) && timer < TimerScissorLimit) || Input.GetMouseButton(0) && timer >= TimerScissorLimit) || Spray && Input.GetMouseButton(0))
                    {
                        info.text = string.Empty;
                        bool ScissorCut = false;
                        if (Input.GetMouseButtonUp(0) && timer < TimerScissorLimit)
                        {
                            ScissorCut = true;
                        }
                        if (hit.collider.tag == "Hair")
                        {
                            HairCutParticle.GetComponent<ParticleSystem>().startColor = hit.collider.renderer.material.GetColor("_HairColor");
                        }
                        HairCutParticle.transform.position = hit.point;
                        HairCutParticle.transform.forward = hit.normal;
                        CutParticle.transform.position = hit.point - Vector3.forward * 0.05f;
                        // Once the round is validated, the head and the events can no longer be
                        // changed.
                        if (!Validated)
                        {
                            CutScript(hit.collider, ScissorCut, hit.point);
                            if (hit.collider.tag == "Mouche")
                            {
                                if (ScissorCut)
                                {
                                    // Only a fly that is hit and still alive is killed;
                                    // UpdateEvents then drops it and respawns it at its parking
                                    // spot.
                                    for (int j = 0; j < 3;j++)
                                    {
                                        if (mouches[j] == hit.collider.transform && !MoucheKilled[j])
                                        {
                                            MoucheKilled[j] = true;
                                            Sound.Manager.Splurt.Play(mouches[j].position);
                                        }
                                    }
                                }
                            }
                            if (hit.collider.tag == "NewsPaper")
                            {
                                if (ScissorCut)
                                {
                                    // Each tap lowers the paper by 0.1 while it is above 0.1, and
                                    // the sound pitch rises as it drops. UpdateEvents also snaps
                                    // any height strictly between 0.4 and 0.5 down to 0.01.
                                    if (NewsPaperHeight > 0.1f)
                                    {
                                        NewsPaperHeight -= 0.1f;
                                        Sound.Manager.newspaper.Play(transform.position, 2 - NewsPaperHeight);
                                    }
                                }
                            }
                            // Any hit on an armed mine, tap or hold, parks it off-screen at x −10,
                            // shakes the camera and sets the hurt count straight to 3, which costs
                            // a life immediately.
                            if (hit.collider.tag == "Mine" && MineActive)
                            {
                                MineTransform.position = new Vector3(-10, MineTransform.position.y, MineTransform.position.z);
                                MineActive = false;
                                Shake = 0.4f;
                                Sound.Manager.Explosions.Play(hit.point);
                                ClientHurtTimes = 3;
                                if (ClientHurtTimes >= 3 && !ShowLifeDamage)
                                {
                                    PlayLifeDamage();
                                    reason.renderer.material.SetTexture("_MainTex", reason2);
                                }
                            }
                            if (hit.collider.tag == "Morve")
                            {
                                if (ScissorCut)
                                {
                                    // Taps lower the snot by 0.1 while it is above 0.3. Once it is
                                    // under 0.4, UpdateEvents fades it out and turns its collider
                                    // off.
                                    if (MorveAppear > 0.3f)
                                    {
                                        MorveAppear -= 0.1f;
                                    }
                                }
                            }
                            if (hit.collider.tag == "Head")
                            {
                                // A razor hold on the skin shaves every Hair collider within
                                // RasorRange of the hit point. ScissorCut is false here, so
                                // CutScript uses its continuous shaving branch.
                                if (Input.GetMouseButton(0) && timer >= TimerScissorLimit)
                                {

                                    Collider[] scis = Physics.OverlapSphere(hit.point, RasorRange);
                                    for (int i = 0; i < scis.Length; i++)
                                    {
                                        if (scis[i].tag == "Hair")
                                        {
                                            CutScript(scis[i], ScissorCut, hit.point);

                                        }
                                    }
                                }

                                if (Input.GetMouseButtonUp(0) && timer < TimerScissorLimit && !Spray)
                                {

                                    // A scissor tap on skin stabs the client. It uses the next
                                    // free blood emitter, parented to the head so the blood turns
                                    // with it, then hides the head's colliders until headappear
                                    // reaches 1 again and costs one score point.
                                    bloodparticles[ClientHurtTimes].position = hit.point;
                                    bloodparticles[ClientHurtTimes].forward = hit.normal;
                                    bloodparticles[ClientHurtTimes].parent = Head;
                                    bloodparticles[ClientHurtTimes].GetComponent<ParticleSystem>().Play();
                                    bloodparticles[ClientHurtTimes].RotateAround(bloodparticles[ClientHurtTimes].position, bloodparticles[ClientHurtTimes].forward, UnityEngine.Random.Range(0f, 360f));
                                    ClientHurtTimes++;
                                    Sound.Manager.Pain.Play(hit.point, UnityEngine.Random.Range(0.8f, 1.3f));
                                    Sound.Manager.Stab.Play(hit.point, UnityEngine.Random.Range(1f, 1.3f));
                                    hit.collider.transform.parent.GetComponent<Script_HeadRandomizer>().Hit(hit.point);
                                    headappear = 0f;
                                    DisableCollider();
                                    PainParticle.position = hit.point;
                                    PainParticle.forward = hit.normal;
                                    PainParticle.GetComponent<ParticleSystem>().Play();
                                    nbscore--;
                                    Shake = 0.1f;
                                    if (ClientHurtTimes >= 3 && !ShowLifeDamage)
                                    {
                                        PlayLifeDamage();
                                        reason.renderer.material.SetTexture("_MainTex", reason2);
                                    }
                                }
                            }
                            if (Input.GetMouseButton(0) && Spray)
                            {
                                if (hit.collider.tag == "Hair" || hit.collider.tag == "Head")
                                {
                                    // Spraying touches only direct children of Head tagged Hair
                                    // within SprayRange of the hit point. Hidden (cut) hairs are
                                    // re-enabled and restart from scale 0.2.
                                    for (int i = 0; i < Head.childCount; i++)
                                    {
                                        Transform hair = Head.GetChild(i);
                                        if (hair.tag == "Hair")
                                        {
                                            if (Vector3.Distance(hit.point, hair.position) < SprayRange)
                                            {
                                                SpraySound = true;
                                                if (!hair.collider.enabled)
                                                {
                                                    hair.transform.localScale = Vector3.one * 0.2f;
                                                }
                                                hair.renderer.enabled = true;
                                                hair.collider.enabled = true;
                                                hair.renderer.material.SetFloat("_SprayTint", 1);
                                                Script_BeardCaster.MainBeard.SetTint(hair.collider.transform);
                                                // Growth is proportional to closeness. For example,
                                                // at half of SprayRange with SprayForce 3 a hair
                                                // grows 1.5 scale units per second, and the scale is
                                                // then clamped to 0.2..0.5.
                                                hair.collider.transform.localScale += Vector3.one * ((SprayRange - Vector3.Distance(hit.point, hair.position)) / SprayRange) * Time.deltaTime * SprayForce;
                                                if (hair.collider.transform.localScale.x < 0.2f)
                                                {
                                                    hair.collider.transform.localScale = Vector3.one * 0.2f;
                                                }
                                                if (hair.transform.localScale.x > 0.5f)
                                                {
                                                    hair.transform.localScale = Vector3.one * 0.5f;
                                                }
                                            }
                                        }
                                    }
                                    SprayParticle.GetComponent<ParticleSystem>().enableEmission = true;
                                    SprayParticle.transform.position = hit.point;
                                    SprayParticle.transform.forward = hit.normal;
                                    if (!SprayParticle.GetComponent<ParticleSystem>().isPlaying)
                                    {
                                        SprayParticle.GetComponent<ParticleSystem>().Play();
                                    }

                                }
                            }
                            
                        }
                    }
                    // Coins can be collected by holding the button over them, whether or not the
                    // round is validated; each one adds 1 to MyScore.
                    if (Input.GetMouseButton(0) && hit.collider.tag == "Coin")
                    {
                        Coins.RemoveAt(Coins.IndexOf(hit.collider.transform));
                        Destroy(hit.collider.gameObject);
                        Sound.Manager.GetCoin.Play(hit.point, UnityEngine.Random.Range(0.6f, 1.4f));
                        MoneyParticle.position = hit.point;
                        MoneyParticle.GetComponent<ParticleSystem>().Play();
                        MyScore ++;
                    }
                    if (Input.GetMouseButtonDown(0)&&!Validated)
                    {
                        info.text = string.Empty;
                        // Clicking the backdrop starts a drag that rotates the head instead of
                        // cutting.
                        if (hit.collider.tag == "back" && Input.GetMouseButtonDown(0))
                        {
                            grab = true;
                            lastmousepos = Input.mousePosition;
                        }
                        if (hit.collider.tag == "HeadIcon"&&Playing)
                        {
                            Debug.Log("icon");
                            // Switching icons swipes the head by the signed difference between the
                            // new and old index.
                            HeadDistance = IconList.IndexOf(hit.collider.transform) - headcheck;
                            headcheck = IconList.IndexOf(hit.collider.transform);
                            HeadSwiping = true;
                            HeadSwipePos = 0;
                        }
                        if(hit.collider.tag=="PhotoFrame")
                        {
                            hit.collider.GetComponent<Script_Photo>().Show = !hit.collider.GetComponent<Script_Photo>().Show;
                        }
                    }
                }
				// Hold time resets on the release frame, but only after the tap checks above have
				// read it, so a short click still counts as a scissor tap.
				if (Input.GetMouseButton (0)) {
					timer += Time.deltaTime;
				} else {
					timer = 0f;
				}

            }
            else if (!gameover && grab)
            {
                timer = 0f;
                // Each pixel of horizontal mouse movement turns the head 0.2 degrees. For example,
                // moving 50 pixels left adds 10 degrees, wrapped into 0..360.
                headrotate = Mathf.Repeat(headrotate + (lastmousepos.x - Input.mousePosition.x) / 5f, 360f);
                lastmousepos = Input.mousePosition;
                if (!Input.GetMouseButton(0))
                {
                    grab = false;
                    pressed = false;
                }

            }
            if (Head != null)
            {
				Vector3 euler = Head.rotation.eulerAngles;
                Vector3 target = new Vector3(euler.x, headrotate, euler.z);
                // Head yaw eases a quarter of the way toward headrotate each frame. This is done
                // on Euler angles (0..360), where the drag keeps headrotate, so the head comes to rest.
                Head.rotation = Quaternion.Euler(euler + (target - euler) / 4);
            }
        }
        // The photo camera copies the main camera's field of view and direction, so both frame the
        // same view.
        PhotoCam.GetComponent<Camera>().fieldOfView = GetComponent<Camera>().fieldOfView;
        PhotoCam.forward = transform.forward;
        if (HeadSwiping)
            CanValidate = false;
		
    }
    public bool PlayTransition(TransitionGo gotrans)
    {
        // A new transition starts only when none is running; the return value tells the caller
        // whether it was accepted. The durations are 0.4 s for launch, 0.1 s for game start and
        // 0.7 s for results.
        if (Transition == 0f)
        {
            if (gotrans == TransitionGo.GameLaunch)
            {
                transitionGo = gotrans;
                Transition = 0.4f;
            }
            if (gotrans == TransitionGo.GameStart)
            {
                transitionGo = gotrans;
                Transition = 0.1f;
            }
            if (gotrans == TransitionGo.Results)
            {
                transitionGo = gotrans;
                Transition = 0.7f;
            }
            return true;
        }
        return false;
    }
    public void UpdateTransition()
    {
        // Counts the active transition down in seconds and applies its target state on the frame
        // it reaches 0.
        if (Transition > 0)
        {
            Transition = Mathf.Max(0, Transition - Time.deltaTime);
            if (transitionGo == TransitionGo.Results)
                transform.position = StartCamPos + UnityEngine.Random.insideUnitSphere * Transition * 0.3f;
            if (Transition == 0)
            {
                if (transitionGo == TransitionGo.GameLaunch)
                {
                    gameState = GameState.Launcher;
                }
                if (transitionGo == TransitionGo.GameStart)
                {
                    ShowTextBox("hey there !\nWelcome to your first day\nat SCISSOR BROTHERS !\n\nMeet your first client.");
                    gameState = GameState.Game;
                }
                if (transitionGo == TransitionGo.Results)
                {
                    gameState = GameState.ShowResults;
                    headrotate = 180;
                    ShowTextBox("Let's see your results !");
                    // The head swipes back from its current slot to slot 0 so it can be judged.
                    HeadDistance = 0 - headcheck;
                    headcheck = 0;
                    HeadSwiping = true;
                    HeadSwipePos = 0;
                }
                // Clearing transitionGo stops the state changes above from running again.
                transitionGo = TransitionGo.Null;
            }
        }
    }

    public void CloseTextBox()
    {
        textbox.GetComponent<InterfaceScript>().ShowTextBox = false;
    }

    public void ShowTextBox(string text)
    {
        // The text box's first child must hold the GUIText that shows the message.
        textbox.GetChild(0).GetComponent<GUIText>().text = text;
        textbox.GetComponent<InterfaceScript>().ShowTextBox = true;
    }

    public void GenerateHeads()
    {
        Head = (Transform)Instantiate(HeadPrefab);
        // The new head is placed one HeadSpacement to the right of the centre slot, the same start
        // position Reset uses.
        Head.transform.position = new Vector3(0, -0.55f, -0.65f);
        Head.transform.position += Vector3.right * HeadSpacement;
    }

    public void Validate()
    {
        // Manual validation only works during unvalidated play with time left.
        if (Playing && !Validated)
        {
            if (Timer > 0)
            {
                Validated = true;
                gameState = GameState.ShowResults;
                Sound.Manager.ChronoStop.Play(transform.position);
            }
        }
    }

    public void SwitchTools()
    {
        Spray = !Spray;
    }
    public static int position = 1;
    /// <summary>
    /// Static gate checked by the input block and UpdateEvents; nothing in this class changes it.
    /// </summary>
    public static int IsActive = 1;
    public void RestartRound()
    {
        // Side events start from Round 5. After that, each of the five values of r picks one event
        // with equal chance.
        if (Round < 5)
        {
            Event = EventType.Null;
        }
        else
        {
            int r = UnityEngine.Random.Range(0, 5);
            if (r == 0)
            {
                Event = EventType.Morve;
            }
            if (r == 1)
            {
                Event = EventType.NewsPaper;
            }
            if (r == 2)
            {
                Event = EventType.Mouche;
            }
            if (r == 3)
            {
                Event = EventType.BeardGrowth;
            }
            if (r == 4)
            {
                Event = EventType.Mine;
            }
        }
        // Moves all blood emitters back off-screen and clears the hurt count for the new client.
        for (int i = 0; i < 3; i++)
        {
            bloodparticles[i].GetComponent<ParticleSystem>().Stop();
            bloodparticles[i].transform.position = Vector3.right * 100;
        }
        ClientHurtTimes = 0;
        headrotate = 180f;
        Playing = true;
        CanValidate = true;
        Validated = false;
        SatisfactionShow = 0;
        Head.GetComponent<Script_HeadRandomizer>().RandomizeHead();
        RefHead.GetComponent<Script_HeadRandomizer>().RandomizeHead();
        // Draws a start beard and a different goal beard. As in Start, this needs at least two
        // beard patterns.
        StartBeard = UnityEngine.Random.Range(0, BeardCaster.GetComponent<Script_BeardCaster>().beardPatterns.Length);
        do
        {
            GoalBeard = UnityEngine.Random.Range(0, BeardCaster.GetComponent<Script_BeardCaster>().beardPatterns.Length);
        } while (GoalBeard == StartBeard);
        RefHead.FindChild("BeardCaster").GetComponent<Script_BeardCaster>().RegenBeard(false, -1);
        Head.FindChild("BeardCaster").GetComponent<Script_BeardCaster>().RegenBeard(false, -1);
    }

    /// <summary>
    /// Ignores any collider not tagged Hair, and does nothing while the spray tool is active.
    /// </summary>
    public void CutScript(Collider hit, bool ScissorCut, Vector3 point)
    {
        if (hit.collider.tag == "Hair" && !Spray)
        {
            if (ScissorCut && !Spray && Input.GetMouseButtonUp(0))
            {
                Sound.Manager.ScissorCut.Play(transform.position, UnityEngine.Random.Range(0.9f, 1.1f));
                // A scissor tap shrinks the hair by a random 0.2 to 0.4 in every axis.
                hit.collider.transform.localScale -= Vector3.one * UnityEngine.Random.Range(0.2f, 0.4f);
                if (hit.collider.transform.localScale.x > 0)
                {
                    HairCutParticle.GetComponent<ParticleSystem>().Play();
                    CutParticle.GetComponent<ParticleSystem>().Play();
                }
                Head.FindChild("Head").transform.parent.GetComponent<Script_HeadRandomizer>().Heat(point);
            }
            if (!ScissorCut && !Spray && timer >= TimerScissorLimit)
            {
                // A razor hold shrinks the hair by 5 scale units per second. Particles and sounds
                // fire on random frames to limit how often they play.
                hit.collider.transform.localScale -= new Vector3(5f, 5f, 5f) * Time.deltaTime;
                if (UnityEngine.Random.Range(0, 7) == 0)
                {
                    if (hit.collider.transform.localScale.x > 0)
                    {
                        HairCutParticle.GetComponent<ParticleSystem>().Play();
                    }
                }
                if (UnityEngine.Random.Range(0, 3) == 0)
                {
                    Sound.Manager.ScissorCut.Play(transform.position, UnityEngine.Random.Range(1.1f, 1.5f));
                    CutParticle.GetComponent<ParticleSystem>().Play();
                }
                Head.FindChild("Head").transform.parent.GetComponent<Script_HeadRandomizer>().Heat(point);
            }
            // A hair whose z scale drops below 0.2 is removed: it is zeroed, hidden and made
            // non-collidable, and nbhair drops by one. For example, 0.5 minus a 0.35 tap leaves
            // 0.15, which removes it.
            if (hit.collider.transform.localScale.z < 0.2f)
            {
                hit.collider.transform.localScale = Vector3.zero;
                hit.collider.renderer.enabled = false;
                hit.collider.collider.enabled = false;
                nbhair--;
            }
        }
    }
    /// <summary>
    /// Starts the lost-life display: it stops the music, clears the hurt count and cancels any coin
    /// payout, so the results code will not also swipe to the next client.
    /// </summary>
    public void PlayLifeDamage()
    {
        Shake = 0.4f;
        ShowLifeDamage = true;
        LifeAnimShine = 0.6f;
        PhotoCam.GetComponent<AudioSource>().Stop();
        ClientHurtTimes = 0;
        CoinTimer = 0f;
    }
    public void UpdateLifeDamage()
    {
        // During game over the state is forced to GameOver every frame. For the first 1.5 seconds
        // an explosion plays each time Destruction crosses a fifth of a second, and the head sinks
        // at 2 units per second.
        if (Destruction > -1)
        {
            gameState = GameState.GameOver;
            if (Destruction < 1.5f && Mathf.Floor(Destruction * 5) != Mathf.Floor((Destruction + Time.deltaTime) * 5))
            {
                Sound.Manager.Explosions.Play(transform.position, UnityEngine.Random.Range(0.8f, 1.6f));
                Shake = Mathf.Max(Shake, UnityEngine.Random.Range(0.1f, 0.3f));
            }
            // Shows the final message once, on the frame Destruction crosses 1.5, and stores a new
            // best score if MyScore beats it.
            if (Destruction < 1.5f && Destruction + Time.deltaTime >= 1.5f)
            {
                if (MyScore > BestScore)
                {
                    ShowTextBox("Game Over !\nYou got " + MyScore.ToString() + " coins.\nThat's a new record !");
                    BestScore = MyScore;
                }
                else
                {
                    ShowTextBox("Game Over !\nYou got " + MyScore.ToString() + " coins.\n\nHigh Score: "+BestScore.ToString());
                }
            }
            Head.position += -Vector3.up * Time.deltaTime * 2;
            Destruction += Time.deltaTime;
        }
        if (ShowLifeDamage)
        {
            // The warning panel pulses on an angle that advances 20 radians per second and wraps
            // at 2π.
            warningangle = (warningangle + Time.deltaTime * 20f) % (2 * Mathf.PI);
            showwarning = Mathf.Min(1f, showwarning + Time.deltaTime * 2f);
            // The life is taken once, on the frame LifeAnimShine crosses 0, which is 0.6 seconds
            // after PlayLifeDamage. The reason panel appears after that.
            if (LifeAnimShine >= 0 && LifeAnimShine - Time.deltaTime < 0)
            {
                Life--;
                Shake = 0.3f;
                Sound.Manager.Stab.Play(transform.position);
            }
            LifeAnimShine -= Time.deltaTime;
            if (LifeAnimShine <= 0)
            {
                showreason = Mathf.Min(1f, showreason + Time.deltaTime * 2f);
            }
            if (Destruction == -1f)
            {
                // The display ends on a click after the shine, automatically 1.5 seconds after it,
                // or right away once the last life is lost. With lives left it swipes in a new
                // client; otherwise it starts Destruction.
                if ((LifeAnimShine <= 0f && Input.GetMouseButtonDown(0)) || LifeAnimShine <= -1.5f || (Life <= 0 && LifeAnimShine < 0.4f))
                {
                    if (Life > 0)
                    {
                        PhotoCam.GetComponent<AudioSource>().Play();
                        gameState = GameState.Game;
                        HeadDistance = 1;
                        headcheck = -1;
                        HeadSwiping = true;
                        HeadSwipePos = 0;
                        ShowLifeDamage = false;
                        RestartRound();
                        // A new client after a lost life gets the curve's time and 3 extra seconds.
                        Timer = TimeCurve.Evaluate(Round) + 3;
                    }
                    else
                    {
                        Destruction = 0;
                    }
                }
            }
        }
        else
        {
            showwarning = Mathf.Max(0f, showwarning - Time.deltaTime * 2f);
            showreason = Mathf.Max(0f, showreason - Time.deltaTime * 2f);
        }
        // The warning pulses between scale 0.72 and 0.84 at full pop, and warningpop turns the
        // 0..1 show values into the pop-in scale.
        warning.localScale = Vector3.one * (0.8f + Mathf.Sin(warningangle) * 0.05f) * warningpop.Evaluate(showwarning);
        reason.localScale = (new Vector3(0.8f, 0.4f, 0.8f)) * warningpop.Evaluate(showreason);
    }

    public void CheckHead()
    {
        // Moves to the next slot by swiping one spacing to the right.
        HeadDistance = 1;
        headcheck++;
        HeadSwiping = true;
        HeadSwipePos = 0;
    }
    public void Reset()
    {
        SatisfactionShow = 0;
        PhotoCam.GetComponent<AudioSource>().clip = Musics[0];
        PhotoCam.GetComponent<AudioSource>().Play();
        ShowInterPub = true;
        MyScore = 0;
        Event = EventType.Null;
        // Returns to the menu with three lives, round 0, menu music and the head back in its
        // off-centre start position. The interstitial flag is raised.
        for (int i = 0; i < 3; i++)
        {
            bloodparticles[i].GetComponent<ParticleSystem>().Stop();
            bloodparticles[i].transform.position = Vector3.right * 100;
        }
        gameState = GameState.Menu;
        Destruction = -1;
        ShowLifeDamage = false;
        Life = 3;
        ClientHurtTimes = 0;
        HeadDistance = 0;
        headcheck = -1;
        Playing = false;
        CanValidate = false;
        Validated = false;
        Round = 0;
        Timer = TimeCurve.Evaluate(Round);
        HeadSwiping = false;
        HeadSwipePos = 0;
        Head.transform.position = new Vector3(0, -0.55f, -0.65f);
        Head.transform.position += Vector3.right * HeadSpacement;
    }

    public void DisableCollider()
    {
        // Includes colliders on every nested child, so the whole head, hair and skin, stops taking
        // hits.
        Collider[] all = Head.GetComponentsInChildren<Collider>();
        foreach(Collider c in all)
        {
            c.enabled = false;
           
        }
    }
    public void EnableCollider()
    {
        // Re-enables only direct children whose renderer is visible, so hairs that were cut away
        // stay non-collidable.
        for (int i = 0; i < Head.childCount; i++)
        {
            if (Head.GetChild(i).GetComponent<Collider>() && Head.GetChild(i).renderer.enabled)
            {
                Head.GetChild(i).collider.enabled = true;
            }
        }
    }
    public void UpdateEvents()
    {
        // Events run only during live, unvalidated play with the photo hidden, no swipe in
        // progress and no life damage. Otherwise the else branch below tidies every event away.
        if (IsActive == 1 && !ShowLifeDamage && gameState == GameState.Game && Playing && !Script_Photo.Instance.Show && HeadSwipePos == 0 && CanValidate)
        {
            mouches[0].GetComponent<AudioSource>().volume = 0f;
            if(Event==EventType.Mine)
            {
                if (!MineActive)
                {
                    MinePos=-1;
                    MineTransform.position = new Vector3(-10, MineTransform.position.y, MineTransform.position.z);
                }
                else
                {
                    if(MinePos==-1)
                    {
                        MinePos = 0;
                    }
                    // The mine moves toward its current waypoint at an exponential rate of 2.5 per
                    // second and moves to the next of the four when it is within 0.01.
                    MineTransform.position += (MinePositions[MinePos] - MineTransform.position) * Time.deltaTime * 2.5f;
                    if (Vector3.Distance(MineTransform.position, MinePositions[MinePos]) < 0.01f)
                    {
                        MinePos = (MinePos+1)%4;
                    }
                }
            }
            if (Event == EventType.BeardGrowth)
            {
                // Beard growth pops a new bit of beard on the head every 0.4 to 1.3 seconds.
                Popbeardtimer -= Time.deltaTime;
                if (Popbeardtimer <= 0)
                {
                    Sound.Manager.Pop.Play(transform.position, UnityEngine.Random.Range(0.8f, 1.3f));
                    Popbeardtimer = UnityEngine.Random.Range(0.4f, 1.3f);
                    Head.FindChild("BeardCaster").GetComponent<Script_BeardCaster>().PopBeard();
                }
            }
            if (Event == EventType.Mouche)
            {
                mouches[0].GetComponent<AudioSource>().volume = 1f;
                for (int i = 0; i < 3; i++)
                {
                    // A killed fly falls at 1 unit per second. Once below y −1 it respawns at its
                    // parking spot at x −3, with the three flies stacked 0.4 apart in height.
                    if (MoucheKilled[i])
                    {
                        MoucheTarget[i] = new Vector3(-3f, 0.5f + i * 0.4f, MoucheTarget[i].z);
                        mouches[i].position -= Vector3.up * Time.deltaTime;
                        if (mouches[i].position.y < -1f)
                        {
                            mouches[i].position = MoucheTarget[i];
                            MoucheKilled[i] = false;
                        }
                    }
                    else
                    {
                        // Each fly steers toward its target, its speed capped at 0.7 units per
                        // second, and picks a new random target once it is within 0.3.
                        MoucheSpeed[i] += (MoucheTarget[i] - mouches[i].position) * Time.deltaTime * 0.005f;
                        MoucheSpeed[i] = Vector3.ClampMagnitude(MoucheSpeed[i], Time.deltaTime * 0.7f);
                        mouches[i].position += MoucheSpeed[i];
                        if (Vector3.Distance(mouches[i].position, MoucheTarget[i]) < 0.3f)
                        {
                            MoucheTarget[i] = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0f, 1.9f), MoucheTarget[i].z);

                        }
                    }
                }
            }
            if (Event == EventType.NewsPaper)
            {
                // A height of exactly 0 means the paper is not raised yet, so it is raised to full
                // height once with a sound. Taps keep the height above 0, so this does not repeat.
                if (NewsPaperHeight == 0)
                {
                    Sound.Manager.newspaper.Play(transform.position);
                    NewsPaperHeight = 1;
                    NewsPaper.collider.enabled = true;
                }
                if (NewsPaperHeight < 0.5f && NewsPaperHeight > 0.4f)
                {
                    NewsPaperHeight = 0.01f;
                }
                // The paper eases a tenth of the way per frame toward the height that
                // NewsPaperHeight picks between newspaperdown and newspapertop.
                NewsPaper.transform.position += (new Vector3(NewsPaper.transform.position.x, Mathf.Lerp(newspaperdown, newspapertop, NewsPaperHeight), NewsPaper.transform.position.z) - NewsPaper.transform.position) / 10;
            }
            if (Event == EventType.Morve)
            {
                // The sneeze happens once per round: it shakes the camera and fully shows the
                // snot.
                if (!MorveShow)
                {
                    Sound.Manager.atchoum.Play(transform.position);
                    Shake = 0.4f;
                    MorveShow = true;
                    MorveAppear = 1f;
                    Morve.collider.enabled = true;
                }
                else
                {
                    // The shader value eases a tenth of the way toward a target that is 0.15 when
                    // MorveAppear is 1 and rises to 1 as it fades to 0.
                    Morve.renderer.material.SetFloat("_Morve", Morve.renderer.material.GetFloat("_Morve") + ((Mathf.Lerp(1f, 0.15f, MorveAppear)) - Morve.renderer.material.GetFloat("_Morve")) / 10);
                    if (MorveAppear < 0.4f)
                    {
                        MorveAppear = Mathf.Max(0f, MorveAppear - Time.deltaTime);
                        Morve.collider.enabled = false;
                    }
                }
            }
        }
        else
        {
            // Outside active play the mine ends up armed but parked at x −100, and MinePos is -1
            // so the next mine round starts its patrol at waypoint 0.
            MineActive = false;
            MinePos = -1;
            if (MinePos == -1 && !MineActive)
            {
                MineActive = true;
                MineTransform.position = new Vector3(-100, MineTransform.position.y, MineTransform.position.z);
            }
            mouches[0].GetComponent<AudioSource>().volume = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (MoucheKilled[i])
                {
                    mouches[i].position -= Vector3.up * Time.deltaTime;
                    MoucheTarget[i] = new Vector3(-3f, 0.5f + i * 0.4f, MoucheTarget[i].z);
                    if (mouches[i].position.y < -1f)
                    {
                        mouches[i].position = MoucheTarget[i];
                        MoucheKilled[i] = false;
                    }
                }
                else
                {
                    // Live flies are pulled home to their parking spots, a tenth of the distance
                    // per frame.
                    MoucheTarget[i] = new Vector3(-3f, 0.5f + i * 0.4f, MoucheTarget[i].z);
                    MoucheSpeed[i] += (MoucheTarget[i] - mouches[i].position) * Time.deltaTime * 0.005f;
                    mouches[i].position += (MoucheTarget[i] - mouches[i].position) / 10f;
                }
            }
            // The snot is cleared and the newspaper slides down a thirtieth of the way per frame,
            // so both events can start fresh next round.
            MorveShow = false;
            MorveAppear = 0f;
            Morve.renderer.material.SetFloat("_Morve", Morve.renderer.material.GetFloat("_Morve") + ((Mathf.Lerp(1f, 0.15f, MorveAppear)) - Morve.renderer.material.GetFloat("_Morve")) / 10);
            NewsPaper.collider.enabled = false;
            if (NewsPaperHeight != 0)
            {
                NewsPaperHeight = 0;
            }
            NewsPaper.transform.position += (new Vector3(NewsPaper.transform.position.x, newspaperdown, NewsPaper.transform.position.z) - NewsPaper.transform.position) / 30;

        }
    }
    public void ColorFade(Color col1,Color col2)
    {
        // Lerping by Time.deltaTime moves each background colour about deltaTime of the remaining
        // distance per frame, a soft fade that never quite lands on the target.
        backmat.SetColor("_Color1",Color.Lerp(backmat.GetColor("_Color1"),col1,Time.deltaTime));
        backmat.SetColor("_Color2",Color.Lerp(backmat.GetColor("_Color2"),col2,Time.deltaTime));
    }
    /// <summary>
    /// Null stands for a round with no side event.
    /// </summary>
    public enum EventType
    {
        Mouche,
        NewsPaper,
        Mine,
        Morve,
        Null,
        BeardGrowth
    }
}
