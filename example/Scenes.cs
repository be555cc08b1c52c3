/*
 * Builds the three scenes in code and hands them to Engine. Load checks the name, registers one
 * builder for each build index (game 0, editor 1, prototype 2) and loads the chosen index. Game
 * builds the barber game around one headcontrol on the main camera: sounds, interface elements
 * with their off and on screen points, particles, props and heads, each wired into headcontrol's
 * fields. The editor scene is the game plus an editable head. Prototype lays out three test heads
 * with their control scripts and a few small test objects. The static textures cisor and spray are
 * set at the start of Game and read by Element, so they must exist before any element is made.
 */
using System;
using System.Linq;
using UnityEngine;
using static Build;
using UI = InterfaceScript.InterfaceElement;

// Builds each scene in code as the engine would load it: `game` (build index 0), `editor` and
// `prototype`.
public static class Scenes
{
    /// <summary>
    /// The order matters: a name's position in this array is the build index that Load asks Engine
    /// to load.
    /// </summary>
    public static readonly string[] Names = { "game", "editor", "prototype" };

    public static void Load(string name)
    {
        int index = Array.IndexOf(Names, name);
        if (index < 0)
            throw new ArgumentException("no scene named " + name + "; scenes: " + string.Join(", ", Names));
        // All three builders are registered on every Load, so Engine can build any index and not
        // only the one loaded first; the lambdas delay each build until Engine calls them.
        Engine.RegisterScene(0, () => Game(false));
        Engine.RegisterScene(1, () => Game(true));
        Engine.RegisterScene(2, Prototype);
        Engine.Load(index);
    }

    /// <summary>
    /// Set by Game and read by Element, which gives every interface element both tool textures.
    /// </summary>
    static Texture cisor, spray;

    static void Game(bool editor)
    {
        cisor = Tex("cisor");
        spray = Tex("spray");
        var prefabs = Obj("Prefabs", Vector3.zero);
        // Prefabs is inactive, so the coin, hair and sound-source templates parented under it do
        // not show up as active objects themselves.
        prefabs.SetActive(false);

        // The MainCamera tag lets Camera.main find it; headcontrol lives on this object.
        var cam = Obj("Main Camera", new Vector3(0, 0.2f, -3.5f), null, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>().clip = Clip("spray loop", 0.5f);
        var hc = Script<headcontrol>(cam);
        // PhotoCam starts at the main camera's position but is a separate root object, not its
        // child.
        var photoCam = Obj("PhotoCam", cam.transform.position);
        photoCam.AddComponent<Camera>();
        photoCam.AddComponent<AudioSource>().loop = true;
        hc.PhotoCam = photoCam.transform;
        hc.Musics = new[] { Clip("menu music", 120), Clip("game music", 120) };
        // Read as pairs by Curve: value 60 at time 0, 30 at 10 and 20 at 20.
        hc.TimeCurve = Curve(0, 60, 10, 30, 20, 20);
        hc.headbounce = Curve(0, 0.2f, 0.5f, -0.1f, 1, 0);
        hc.BodySwipeCurve = Curve(0, 1, 1, 0);
        hc.BodyTiltCurve = Curve(0, 0, 0.5f, 0.3f, 1, 0);
        hc.warningpop = Curve(0, 0, 1, 1);
        hc.headappear = 1;
        hc.TimerScissorLimit = 0.4f;
        hc.colmenu1 = new Color(0.2f, 0.3f, 0.8f);
        hc.colmenu2 = new Color(0.1f, 0.1f, 0.4f);
        hc.colgame1 = new Color(0.9f, 0.8f, 0.5f);
        hc.colgame2 = new Color(0.6f, 0.4f, 0.2f);
        hc.colresult1 = new Color(1, 0.9f, 0.2f);
        hc.colresult2 = new Color(0.9f, 0.5f, 0.1f);
        hc.reason1 = Tex("reason: a poor cut");
        hc.reason2 = Tex("reason: a hurt client");
        hc.info = Text(Obj("Info", Vector3.zero), "", new Vector2(20, 580));
        hc.compteur = Text(Obj("Compteur", Vector3.zero), "", new Vector2(20, 560));
        hc.score = Text(Obj("Score", Vector3.zero), "", new Vector2(20, 540));

        var sound = Script<Sound>(Obj("Sound", Vector3.zero));
        var source = Obj("SoundSource", Vector3.zero, prefabs.transform);
        source.AddComponent<AudioSource>();
        Script<Script_SoundEffect>(source);
        sound.SoundPrefab = source.transform;
        // Every public SoundEffect field gets one clip named after the field, and every
        // SoundEffectCluster gets two, named "field 1" and "field 2"; fields of any other type are
        // left unset.
        foreach (var f in typeof(Sound).GetFields())
        {
            if (f.FieldType == typeof(SoundEffect))
                f.SetValue(sound, new SoundEffect { mysound = Clip(f.Name) });
            if (f.FieldType == typeof(SoundEffectCluster))
                f.SetValue(sound, new SoundEffectCluster { mysound = new[] { Clip(f.Name + " 1"), Clip(f.Name + " 2") } });
        }

        // The interface, in pixels of an 800 x 600 screen.
        Panel(Element("Title", UI.Title, new Vector2(200, 700), new Vector2(200, 380)), Tex("title"), new Rect(200, 700, 400, 150));
        // Each position is given twice: as Element's off and on points for the script, and as the
        // component's own offset or inset, which starts at the off point.
        Text(Element("TutoActivate", UI.TutoActivate, new Vector2(-300, 300), new Vector2(320, 300)), "skip tutorial: no", new Vector2(-300, 300));
        Text(Element("StartGameButton", UI.StartGameButton, new Vector2(900, 240), new Vector2(330, 240)), "start the game", new Vector2(900, 240), 24);
        // The box has zero off and on points, but its transform x of -1.1 is a screen fraction.
        // The anchor goes to -880 pixels on an 800-wide screen, so with an inset at x 100 the
        // panel starts at -780, left of the screen.
        var box = Element("TextBox", UI.TextBox, new Vector2(), new Vector2());
        box.transform.position = new Vector3(-1.1f, 0, 0);
        Panel(box, Tex("textbox"), new Rect(100, 150, 600, 300));
        // The box's text keeps its own offset (UIelement Null) and moves with the box.
        Script<InterfaceScript>(Text(Obj("Text", Vector3.zero, box.transform), "", new Vector2(120, 430)).gameObject).UIelement = UI.Null;
        hc.textbox = box.transform;
        var validate = Element("ValidateButton", UI.ValidateButton, new Vector2(700, -150), new Vector2(700, 20));
        Panel(validate, Tex("chrono"), new Rect(700, -150, 80, 80));
        // The seconds left are a ValidateButton element of their own, clicked like the picture.
        var seconds = Element("ValidateSeconds", UI.ValidateButton, new Vector2(700, -150), new Vector2(700, 20));
        Text(seconds, "", new Vector2(700, -150));
        // The picture and its seconds text both refer to one shadow, built from the picture's
        // texture and positions.
        validate.GetComponent<InterfaceScript>().refer = seconds.GetComponent<InterfaceScript>().refer = Shadow("ValidateShadow", UI.SwitchShadow, validate);
        // Both tools move from x -150 off screen to x 20, each at its own height (20 and 110), and
        // each gets a shadow.
        foreach (var (name, texture, y) in new[] { ("SwitchCisor", cisor, 20f), ("SwitchSpray", spray, 110f) })
        {
            var tool = Element(name, UI.SwitchTool, new Vector2(-150, y), new Vector2(20, y));
            Panel(tool, texture, new Rect(-150, y, 80, 80));
            Shadow(name + "Shadow", UI.SwitchShadow, tool);
        }
        // The arrows come in from opposite sides, the left one from -150 to 20 and the right one
        // from 950 to 720, both at y 260.
        foreach (var (name, off, on) in new[] { ("LeftArrow", -150f, 20f), ("RightArrow", 950f, 720f) })
        {
            var arrow = Element(name, UI.Arrow, new Vector2(off, 260), new Vector2(on, 260));
            Panel(arrow, Tex(name), new Rect(off, 260, 60, 60));
            Shadow(name + "Shadow", UI.ArrowShadow, arrow);
        }
        Text(Element("Satisfaction", UI.Satisfaction, new Vector2(320, 700), new Vector2(320, 580)), "", new Vector2(320, 700), 24);
        var photoInfo = Element("PhotoInfo", UI.PhotoInfo, new Vector2(280, -40), new Vector2(280, 50));
        Text(photoInfo, "click the photo to hide it", new Vector2(280, -40));
        // Three lives at x 310, 420 and 530 (200 + 110 i), each given its number through life,
        // counting from 1.
        for (int i = 1; i <= 3; i++)
        {
            var life = Element("Life" + i, UI.Life, new Vector2(200 + 110 * i, 700), new Vector2(200 + 110 * i, 420));
            Panel(life, Tex("life"), new Rect(200 + 110 * i, 700, 80, 80));
            life.GetComponent<InterfaceScript>().life = i;
        }
        var pub = Element("InterPub", UI.InterPub, new Vector2(100, -700), new Vector2(100, 50));
        // Only x and y of a GUI transform place its rect, so this z of 2 does not move the
        // interstitial's pixels.
        pub.transform.position = new Vector3(0, 0, 2);
        Panel(pub, Tex("interstitial"), new Rect(100, -700, 600, 500));
        Panel(Element("ClickWhenReady", UI.ClickWhenReady, new Vector2(300, -200), new Vector2(300, 100)), cisor, new Rect(300, -200, 200, 60));
        Text(Element("GrabCoins", UI.GrabCoins, new Vector2(300, 700), new Vector2(300, 520)), "grab the coins!", new Vector2(300, 700));
        Render(Obj("Warning", new Vector3(0, 0.6f, -2.5f)), "warning");
        Render(Obj("Reason", new Vector3(0, 0.3f, -2.5f)), "reason");

        // The world: background, particles, props and the disturbances.
        var back = Obj("Back", new Vector3(0, 0, 3), null, "back");
        // A 40 x 20 box, 0.2 thick, behind the head at z 3; its material is the one headcontrol
        // keeps as backmat.
        Box(back, new Vector3(40, 20, 0.2f));
        // sharedMaterial is the first slot, here the "backmat" material made by Render.
        hc.backmat = Render(back, "backmat").sharedMaterial;
        hc.HairCutParticle = Particles("HairCutParticle").transform;
        hc.SparkleParticle = Particles("SparkleParticle").transform;
        hc.SprayParticle = Particles("SprayParticle").transform;
        // Mist and drops are children of the spray particle's object, so they move with it.
        Particles("SprayMist", hc.SprayParticle);
        Particles("SprayDrops", hc.SprayParticle);
        hc.CutParticle = Particles("CutParticle").transform;
        hc.PainParticle = Particles("PainParticle").transform;
        hc.MoneyParticle = Particles("MoneyParticle").transform;
        // Blood1 to Blood3, in that order in the array.
        hc.bloodparticles = Enumerable.Range(1, 3).Select(i => Particles("Blood" + i).transform).ToArray();
        // Two tubes, at x -2 and x 2 and y -1.
        hc.tubes = new[] { -2f, 2f }.Select(x => Render(Obj("Tube", new Vector3(x, -1, 0)), "tube").transform).ToArray();
        hc.GodRays = Render(Obj("GodRays", new Vector3(0, 0, 2)), "godrays").transform;
        hc.IconSelect = Render(Obj("IconSelect", new Vector3(0, 1, -1)), "icon").transform;
        hc.CoinHighLight = Render(Obj("CoinHighLight", new Vector3(0, 0.5f, -1.5f)), "coinlight").transform;
        hc.MatGauge = Render(Obj("Gauge", new Vector3(0, -1.2f, 1)), "gauge").sharedMaterial;
        // The coin template sits under the inactive Prefabs with a body and a 0.15 sphere, and is
        // tagged Coin.
        var coin = Obj("Coin", Vector3.zero, prefabs.transform, "Coin");
        coin.AddComponent<Rigidbody>();
        Sphere(coin, 0.15f);
        Render(coin, "coin");
        hc.CoinPrefab = coin.transform;
        // Three flies at x -3, stacked from y 0.5 in steps of 0.4 (0.5, 0.9, 1.3). Each is tagged
        // Mouche and gets a 0.08 sphere and the fly material.
        hc.mouches = Enumerable.Range(0, 3).Select(i => Obj("Mouche" + (i + 1), new Vector3(-3, 0.5f + i * 0.4f, -1.5f), null, "Mouche")).ToArray()
            .Select(g => { Sphere(g, 0.08f); Render(g, "fly"); return g.transform; }).ToArray();
        // Only the first fly carries the looping buzz, and it starts playing while the scene is
        // built.
        var buzz = hc.mouches[0].gameObject.AddComponent<AudioSource>();
        buzz.clip = Clip("buzz", 1);
        buzz.loop = true;
        buzz.Play();
        var news = Obj("NewsPaper", new Vector3(0, -2.5f, -1.6f), null, "NewsPaper");
        Box(news, new Vector3(1.5f, 1, 0.05f));
        Render(news, "newspaper");
        hc.NewsPaper = news.transform;
        // The paper starts at its down height, -2.5; newspapertop is the raised height, -0.6.
        hc.newspaperdown = -2.5f;
        hc.newspapertop = -0.6f;
        var morve = Obj("Morve", new Vector3(0, -0.7f, -1.4f), null, "Morve");
        // Morve's sphere starts disabled while its renderer is on.
        Sphere(morve, 0.12f).enabled = false;
        Render(morve, "morve");
        hc.Morve = morve.transform;
        // The mine starts at x -100, far outside the view. MinePositions holds four spots at x
        // ±0.4: two at y -0.3 and two at y -1.
        var mine = Obj("Mine", new Vector3(-100, -0.5f, -1.5f), null, "Mine");
        Sphere(mine, 0.1f);
        Render(mine, "mine");
        hc.MineTransform = mine.transform;
        hc.MinePositions = new[] { new Vector3(-0.4f, -0.3f, -1.5f), new Vector3(0.4f, -0.3f, -1.5f), new Vector3(0.4f, -1, -1.5f), new Vector3(-0.4f, -1, -1.5f) };

        // The heads: the client's prefab and the reference head that the photo shows.
        var hair = Obj("Hair", Vector3.zero, prefabs.transform);
        // The hair template is half size. Its box is 0.3 long on local z and centred at 0.15, so
        // it runs from the origin to 0.3.
        hair.transform.localScale = Vector3.one * 0.5f;
        Render(hair, "hair");
        Box(hair, new Vector3(0.1f, 0.1f, 0.3f)).center = new Vector3(0, 0, 0.15f);
        // One HeadParts holds what every head shares, so each Make call reuses the same hair
        // template and the same materials.
        var head = new HeadParts { Hair = hair.transform, RefHair = new Material("hair"), Eyes = new Material("eyes"), Brows = new Material("brows"), Mouth = new Material("mouth") };
        // The client's head template lives under the inactive Prefabs. RefHead, with modele on,
        // stands at x 30, away from the play area; it is the head the photo shows.
        hc.HeadPrefab = head.Make("HeadPrefab", new Vector3(0, -0.55f, -0.65f), prefabs.transform, false, false);
        hc.RefHead = head.Make("RefHead", new Vector3(30, -0.55f, -0.65f), null, true, false);
        // FindChild looks only at direct children, and Make creates BeardCaster as one.
        hc.BeardCaster = hc.RefHead.FindChild("BeardCaster");
        var frame = Obj("PhotoFrame", new Vector3(2, -0.1f, -2), null, "PhotoFrame");
        Box(frame, new Vector3(0.4f, 0.5f, 0.02f));
        Render(frame, "photo");
        var photo = Script<Script_Photo>(frame);
        photo.PosOff = new Vector3(2, -0.1f, -2);
        photo.PosOn = new Vector3(1.2f, 0.25f, -2);
        photo.RotOff = new Vector3(0, 0, 10);
        photo.RotOn = new Vector3(0, 0, -4);
        // All three photo curves are one shared ramp, from 0 at time 0 to 1 at time 1.
        photo.movecurve = photo.anglecurve = photo.popcurve = Curve(0, 0, 1, 1);
        photo.HeadPosOn = new Vector3(30, -0.55f, -0.65f);
        // The photo moves the reference head between y -0.55, where Make placed it, and y -3,
        // always at x 30.
        photo.HeadPosOff = new Vector3(30, -3, -0.65f);
        photo.HeadRotOn = photo.HeadRotOff = new Vector3(0, 180, 0);
        photo.head = hc.RefHead;
        photoInfo.GetComponent<InterfaceScript>().Photo = photo;
        // Only the editor scene (build index 1) adds EditHead at the client's position, with
        // EditMode on.
        if (editor)
            head.Make("EditHead", new Vector3(0, -0.55f, -0.65f), null, false, true);
    }

    /// <summary>
    /// Makes an object at the origin with an InterfaceScript of the given kind, its off and on
    /// points, a linear pop curve, a click bounce (2.4, then 3.6 at 0.5, then 3 at 1) and both tool
    /// textures; the caller adds the GUI component afterwards.
    /// </summary>
    static GameObject Element(string name, UI element, Vector2 off, Vector2 on)
    {
        var g = Obj(name, Vector3.zero);
        var s = Script<InterfaceScript>(g);
        s.UIelement = element;
        s.OffPos = off;
        s.OnPos = on;
        s.PopCurve = Curve(0, 0, 1, 1);
        s.ClickBounce = Curve(0, 2.4f, 0.5f, 3.6f, 1, 3);
        s.spray = spray;
        s.cisor = cisor;
        return g;
    }

    // A shadow sits behind its element, four pixels down and right, and follows it.
    static Transform Shadow(string name, UI element, GameObject of)
    {
        // The element must already have its GUITexture, since its texture and inset are copied
        // below, so Shadow is called after Panel.
        var s = of.GetComponent<InterfaceScript>();
        Vector2 d = new Vector2(4, -4);
        // The off and on points move by (4, -4) as well: an element going from (700, -150) to
        // (700, 20) gives a shadow going from (704, -154) to (704, 16).
        var g = Element(name, element, s.OffPos + d, s.OnPos + d);
        // This z of -1 leaves the pixel rect alone, since the rect uses only x and y.
        g.transform.position = new Vector3(0, 0, -1);
        var t = of.GetComponent<GUITexture>();
        Panel(g, t.texture, new Rect(t.pixelInset.x + 4, t.pixelInset.y - 4, t.pixelInset.width, t.pixelInset.height));
        // refer links the shadow back to the element it copies.
        g.GetComponent<InterfaceScript>().refer = of.transform;
        return g.transform;
    }

    /// <summary>
    /// Holds the hair template and materials that each head shares, and builds heads with Make.
    /// </summary>
    class HeadParts
    {
        public Transform Hair;
        public Material RefHair, Eyes, Brows, Mouth;

        // The beard grid's 31 x 9 slots as the caster aims them: a turn about up and a tilt
        // about right, in degrees. The zone is the lower face, within 75 degrees of the front.
        static readonly bool[] Zone = Slots((i, yaw) => Math.Abs(yaw) <= 75);
        /// <summary>
        /// Three beard colours, given to every caster.
        /// </summary>
        static readonly Color[] Colors = { new Color(0.35f, 0.2f, 0.1f), new Color(0.1f, 0.1f, 0.1f), new Color(0.8f, 0.5f, 0.2f) };

        /// <summary>
        /// Fills a 31 x 9 grid row by row. Even rows have 31 slots and odd rows 30, so the last
        /// slot of an odd row stays false. The rule gets the row and an angle spread evenly from
        /// -120 to 120 across the row: in a row of 31, j 0 gives -120, j 15 gives 0 and j 30 gives
        /// 120, and a row of 30 steps by 240/29. Zone keeps j 6 to 24 of a full row, 19 slots.
        /// </summary>
        static bool[] Slots(Func<int, float, bool> rule)
        {
            var slots = new bool[31 * 9];
            for (int i = 0; i < 9; i++)
            {
                int row = i % 2 != 0 ? 30 : 31;
                for (int j = 0; j < row; j++)
                    slots[i * 31 + j] = rule(i, (-(row - 1f) / 2 + j) / ((row - 1f) / 2) * 120);
            }
            return slots;
        }

        static BeardPattern Pattern(string name, Func<int, float, bool> rule)
        {
            // Each rule is combined with the 75 degree zone test, so a pattern can only narrow
            // Zone; "full beard" is Zone itself.
            return new BeardPattern { Name = name, Actif = true, Pattern = Slots((i, yaw) => Math.Abs(yaw) <= 75 && rule(i, yaw)) };
        }

        /// <summary>
        /// Builds a head at position under parent. It has a skull sphere tagged Head, a nose, and
        /// eyes, brows and a mouth as 0.1-scale parts, each rendered with a material named after
        /// it. A Script_HeadRandomizer points at these parts and their materials, and a BeardCaster
        /// child receives modele and edit.
        /// </summary>
        public Transform Make(string name, Vector3 position, Transform parent, bool modele, bool edit)
        {
            var root = Obj(name, position, parent);
            var face = Script<Script_HeadRandomizer>(root);
            var skull = Obj("Head", Vector3.zero, root.transform, "Head");
            Sphere(skull, 0.5f);
            Render(skull, "skin");
            Render(Obj("Nose", new Vector3(0, 0, 0.5f), root.transform), "skin");
            Transform Part(string part, float x, float y, float z)
            {
                var p = Obj(part, new Vector3(x, y, z), root.transform);
                p.transform.localScale = Vector3.one * 0.1f;
                Render(p, part);
                return p.transform;
            }
            face.LeftEye = Part("LeftEye", -0.15f, 0.12f, 0.45f);
            face.RightEye = Part("RightEye", 0.15f, 0.12f, 0.45f);
            face.LeftBrow = Part("LeftBrow", -0.15f, 0.25f, 0.42f);
            face.RightBrow = Part("RightBrow", 0.15f, 0.25f, 0.42f);
            face.Mouth = Part("Mouth", 0, -0.15f, 0.47f);
            face.MatEyes = Eyes;
            face.MatBrows = Brows;
            face.MatMouth = Mouth;
            var caster = Obj("BeardCaster", Vector3.zero, root.transform);
            // Once the root is also turned 180 degrees below, the caster's world rotation adds up
            // to a full turn, which is no turn at all.
            caster.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            var beard = Script<Script_BeardCaster>(caster);
            beard.Hair = Hair;
            beard.Head = root.transform;
            beard.HairZone = Zone;
            beard.RefHair = RefHair;
            beard.beardcolors = Colors;
            beard.Modele = modele;
            beard.EditMode = edit;
            // Rows and angles per pattern: moustache keeps rows 6 to 8 within 35 degrees, goatee
            // rows 0 to 4 within 25, and chin strap rows 0 to 2 across the whole zone.
            beard.beardPatterns = new[]
            {
                Pattern("full beard", (i, yaw) => true),
                Pattern("moustache", (i, yaw) => i >= 6 && Math.Abs(yaw) <= 35),
                Pattern("goatee", (i, yaw) => i <= 4 && Math.Abs(yaw) <= 25),
                Pattern("chin strap", (i, yaw) => i <= 2),
            };
            // The face looks along the head's forward, which the caster turns back to aim at.
            root.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            return root.transform;
        }
    }

    /// <summary>
    /// Builds the prototype scene: three test heads at y 4.5, 1.5 and -1.5 with a tuft above each.
    /// headcontrol0 and headcontrol2 drive the outer heads and Script_HeadControl drives the middle
    /// one. It also adds a character, a replay box and an object with two materials for
    /// SetRenderQueue.
    /// </summary>
    static void Prototype()
    {
        var cam = Obj("Main Camera", new Vector3(0, 1.5f, -10), null, "MainCamera");
        cam.AddComponent<Camera>();
        var prefabs = Obj("Prefabs", Vector3.zero);
        prefabs.SetActive(false);
        var barbe = Obj("barbe", Vector3.zero, prefabs.transform, "hair");
        Sphere(barbe, 0.15f);
        Render(barbe, "beard");
        var back = Obj("Back", new Vector3(-4, 1.5f, 2), null, "back");
        Box(back, new Vector3(4, 12, 0.2f));
        Render(back, "back");
        var tete0 = ProtoHead("tete0", 4.5f, "head", "hair");
        var tete = ProtoHead("tete", 1.5f, "Untagged", "Hair");
        // tete0 and tete2 have a scalp tagged head and hairs tagged hair. tete is Untagged, and
        // its hairs are tagged Hair with a capital, like its tuft Part; tag names are compared
        // case by case.
        var tete2 = ProtoHead("tete2", -1.5f, "head", "hair");
        // A tuft on top of each head joins it at start.
        Script<ChildScript>(Tuft("Part", 1.5f, "Hair"));
        Script<ChildScript0>(Tuft("Part0", 4.5f, "hair"));
        Script<ChildScript2>(Tuft("Part2", -1.5f, "hair"));
        // headcontrol0 and headcontrol2 share their fields; each drives its own head.
        foreach (var (control, head, n, x) in new (dynamic, Transform, string, float)[] { (Script<headcontrol0>(Obj("HeadControl0", Vector3.zero)), tete0, "0", 20), (Script<headcontrol2>(Obj("HeadControl2", Vector3.zero)), tete2, "2", 600) })
        {
            // control is dynamic, so these field names are looked up on each script's own type
            // when the code runs, and a missing field throws at that point. The texts sit at x 20
            // for the first control and x 600 for the second.
            control.head = head;
            control.headbounce = Curve(0, 0.2f, 0.5f, -0.1f, 1, 0);
            control.barbe = barbe;
            control.TimerScissorLimit = 0.5f;
            control.compteur = Text(Obj("compteur" + n, Vector3.zero), "", new Vector2(x, 580));
            control.score = Text(Obj("score" + n, Vector3.zero), "", new Vector2(x, 560));
            control.info = Text(Obj("info" + n, Vector3.zero), "", new Vector2(x, 540));
        }
        var single = Script<Script_HeadControl>(Obj("HeadControl", Vector3.zero));
        single.Head = tete;
        single.HeadStretch = Curve(0, 0.3f, 0.5f, -0.1f, 1, 0);
        Script<CharacterScript>(Obj("Character", new Vector3(0, 3, 3)));
        var again = Obj("Replay", new Vector3(5.5f, 6, 0));
        Box(again, new Vector3(1.5f, 0.6f, 0.2f));
        Render(again, "replay");
        Script<replay>(again);
        var queued = Obj("Queued", new Vector3(5.5f, -3, 0));
        // Two material slots, front then back.
        Render(queued, "front", "back");
        Script<SetRenderQueue>(queued);
    }

    static GameObject Tuft(string name, float y, string tag)
    {
        // With head radius 1, a point 0.8 up and 0.6 toward the camera lies on the head's surface
        // (0.8² + 0.6² = 1); for y 1.5 that is (0, 2.3, -0.6).
        var tuft = Obj(name, new Vector3(0, y + 0.8f, -0.6f), null, tag);
        Sphere(tuft, 0.15f);
        Render(tuft, "hair");
        return tuft;
    }

    // A round head of radius 1 facing the camera, with nine hairs on its front.
    static Transform ProtoHead(string name, float y, string scalp, string hairs)
    {
        var head = Obj(name, new Vector3(0, y, 0), null, scalp);
        Sphere(head, 1);
        Render(head, "scalp");
        // Kinematic, so the body's step leaves the head in place and gravity never moves it.
        head.AddComponent<Rigidbody>().isKinematic = true;
        foreach (float hx in new[] { -0.4f, 0, 0.4f })
            foreach (float hy in new[] { -0.4f, 0, 0.4f })
            {
                // z = -sqrt(1 - x² - y²) puts each hair on the sphere's camera side: the centre
                // hair sits at z -1, and the one at (0.4, 0.4) at about -0.82.
                var hair = Obj("hair", new Vector3(hx, hy, -(float)Math.Sqrt(1 - hx * hx - hy * hy)), head.transform, hairs);
                Sphere(hair, 0.15f);
                Render(hair, "hair");
            }
        return head.transform;
    }
}
