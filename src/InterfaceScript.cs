/*
 * One component drives many different on-screen GUI elements, chosen per instance by UIelement.
 * Each frame, Update moves a 0–1 Position toward 1 or 0 from shared game state read on
 * headcontrol.Instance and Script_Photo.Instance. It then places the element between OffPos and
 * OnPos through PopCurve. A click resets Bounce to 0, and Update runs it back to 1 while scaling
 * the transform through ClickBounce. OnMouseDown routes clicks to headcontrol actions, and shadow
 * elements copy Position, Bounce and texture from the component in refer.
 */
using UnityEngine;

public class InterfaceScript : MonoBehaviour {

    /// <summary>
    /// Picks which branches of Update and OnMouseDown run for this instance; every other field is
    /// read only by some of those branches.
    /// </summary>
    public InterfaceElement UIelement = InterfaceElement.Title;
    /// <summary>
    /// Click-bounce progress where 1 means at rest; any value below 1 climbs at 4 per second, so a
    /// reset to 0 animates for 0.25 s and a reset to 0.5 for 0.125 s.
    /// </summary>
    public float Bounce = 1.0f;
    /// <summary>
    /// Spray and cisor are the two textures that blinking elements alternate between; SwitchTool
    /// also compares its current texture against them to infer the tool it stands for.
    /// </summary>
    public Texture spray;
    public Texture cisor;
    public AnimationCurve PopCurve;
    /// <summary>
    /// Evaluated at Bounce; the result divided by 3 becomes the x scale, and its negation the y
    /// scale.
    /// </summary>
    public AnimationCurve ClickBounce;
    /// <summary>
    /// Show progress in 0..1; most branches move it at 2 per second, so a full slide in or out
    /// takes 0.5 s.
    /// </summary>
    public float Position;
    /// <summary>
    /// Pixel positions at curve value 0 and 1; Start multiplies both by the Android ratio through
    /// ReScale before any Update uses them.
    /// </summary>
    public Vector2 OffPos;
    public Vector2 OnPos;
    /// <summary>
    /// Read here to slide a TextBox element, and read by the Satisfaction branch through
    /// headcontrol's textbox to hide the gauge while a text box is open.
    /// </summary>
    public bool ShowTextBox;
    /// <summary>
    /// Set in Start by the Satisfaction element; if several exist, the last one to start wins.
    /// </summary>
    static public InterfaceScript satisfactiongauge;
    public Script_Photo Photo;
    /// <summary>
    /// For the shadow elements this is the source of Position, Bounce and texture; for
    /// ValidateButton, its component's Bounce is also reset on click, so it must be set there.
    /// </summary>
    public Transform refer;
    /// <summary>
    /// Index of this life icon, compared against headcontrol's remaining Life.
    /// </summary>
    public int life;
    /// <summary>
    /// Starting texture captured in Start, restored as the resting look of Life and ValidateButton
    /// elements.
    /// </summary>
    Texture chronovert;

    /// <summary>
    /// Phase accumulator wrapped to [0,2); its floor is 0 or 1 and selects one of two looks.
    /// </summary>
    float shine;
    public enum InterfaceElement
    {
        ToolCut,
        ToolSpray,
        ToolPaint,
        Title,
        TutoActivate,
        StartGameButton,
        TextBox,
        ValidateButton,
        Null,
        Satisfaction,
        SwitchTool,
        PhotoInfo,
        SwitchShadow,
        Arrow,
        ArrowShadow,
        Life,
        InterPub,
        ClickWhenReady,
        GrabCoins
    }


    // Use this for initialization
    public void Start() 
	{
        if (UIelement == InterfaceElement.Life)
            chronovert = guiTexture.texture;

        // A ValidateButton may carry only a GUIText, so the texture is captured only when a
        // GUITexture exists.
        if (UIelement == InterfaceElement.ValidateButton)
            if (guiTexture != null)
                chronovert = guiTexture.texture;
        if (Application.platform == RuntimePlatform.Android)
        {
            // Scales pixel layout, offsets and font size up on Android.
            ReScale(3.3128834f);
            
        }
        if (UIelement == InterfaceElement.Satisfaction)
        {
            satisfactiongauge = this;
        }
	}

	// Update is called once per frame
    public void Update() 
	{
        if (UIelement == InterfaceElement.GrabCoins)
        {
            // At 8 per second the floor flips every 0.125 s; for example, 0.9 plus a 0.016 s frame
            // gives 1.028, floor 1, so the text turns white.
            shine = (shine + Time.deltaTime * 8.0f) % 2.0f;
            
            if (Mathf.Floor(shine) == 0)
                guiText.color = Color.black;
            else
                guiText.color = Color.white;

            // Slides in very fast (23 per second, about 0.04 s) while results show with coins
            // pending, and leaves at 3 per second.
            if (headcontrol.Instance.gameState == GameState.ShowResults && headcontrol.Instance.CoinTimer > 0) Position = Mathf.Min(1.0f, Position + Time.deltaTime * 23.0f);
            else Position = Mathf.Max(0.0f, Position - Time.deltaTime * 3.0f);
            GetComponent<GUIText>().pixelOffset = OffPos + (OnPos - OffPos) * PopCurve.Evaluate(Position);
        }
        if (UIelement == InterfaceElement.ClickWhenReady)
        {
            // Half the GrabCoins rate: the icon swaps between cisor and spray every 0.25 s.
            shine = (shine + Time.deltaTime * 4.0f) % 2.0f;

            if (Mathf.Floor(shine) == 0)
                guiTexture.texture = cisor;
            else
                guiTexture.texture = spray;

            // Shown only during a tutorial game when validation is possible, play is on and the
            // photo is hidden.
            if (headcontrol.Instance.ShowTutorial && headcontrol.Instance.gameState == GameState.Game && headcontrol.Instance.CanValidate && headcontrol.Instance.Playing && !Script_Photo.Instance.Show)
                Position = Mathf.Min(1.0f, Position + Time.deltaTime * 2.0f);
            else
                Position = Mathf.Max(0.0f, Position - Time.deltaTime * 2.0f);

            Rect a = GetComponent<GUITexture>().pixelInset;
            // Interpolates x and y separately while keeping the current size; for example, OffPos
            // (0,-100), OnPos (0,50) and a curve value of 0.5 give y = -25.
            GetComponent<GUITexture>().pixelInset = new Rect(OffPos.x + PopCurve.Evaluate(Position) * (OnPos.x - OffPos.x), OffPos.y + PopCurve.Evaluate(Position) * (OnPos.y - OffPos.y), a.width, a.height);
        }
        
        if (UIelement == InterfaceElement.Life)
		{
            // Starts one bounce on the icon just lost (life equals Life+1) while damage is shown
            // and shaking, only during the short window where LifeAnimShine is in (-0.2, 0]; the
            // Bounce==1 test keeps it from restarting every frame.
            if (headcontrol.Instance.ShowLifeDamage && headcontrol.Instance.Shake!=0 && Bounce==1 && life == (headcontrol.Instance.Life + 1) && headcontrol.Instance.LifeAnimShine<=0 && headcontrol.Instance.LifeAnimShine > -0.2f)
                Bounce = 0;

            // Icons still within the remaining life keep their resting texture; the icon just lost
            // blinks while LifeAnimShine is in (-0.7, 0), and every other icon shows spray.
            if (life <= headcontrol.Instance.Life)
                guiTexture.texture = chronovert;
            else
            if (life == (headcontrol.Instance.Life + 1) && headcontrol.Instance.LifeAnimShine > -0.7f && headcontrol.Instance.LifeAnimShine<0)
            {
                // Parity of floor(|LifeAnimShine|*7) alternates the texture; for example, -0.3
                // gives 2.1, floor 2, even, so spray is shown.
                if (Mathf.Floor(Mathf.Abs(headcontrol.Instance.LifeAnimShine) * 7) % 2 == 0)
                    guiTexture.texture = spray;
                else
                    guiTexture.texture = cisor;
            }
            else
                guiTexture.texture = spray;
            
		}
        if (UIelement == InterfaceElement.InterPub)
		{
            if (headcontrol.Instance.ShowInterPub)
                Position = Mathf.Min(1.0f, Position + Time.deltaTime * 2.0f);
            else
                Position = Mathf.Max(0.0f, Position - Time.deltaTime * 2.0f);

            Rect a = GetComponent<GUITexture>().pixelInset;
            GetComponent<GUITexture>().pixelInset = new Rect(OffPos.x + PopCurve.Evaluate(Position) * (OnPos.x - OffPos.x), OffPos.y + PopCurve.Evaluate(Position) * (OnPos.y - OffPos.y), a.width, a.height);
		}
        if (UIelement == InterfaceElement.ValidateButton)
            if (GetComponent<GUITexture>())
            {
                // Above 10 seconds the button rests; below, the parity of floor(Timer*6) blinks
                // it, so 4.1 gives 24.6, floor 24, even, and cisor is shown.
                if (headcontrol.Instance.Timer > 10)
                    guiTexture.texture = chronovert;
                else
                    if ((int)Mathf.Floor(headcontrol.Instance.Timer*6) % 2 == 0)
                    {
                        // Each spray-to-cisor flip starts a half bounce from 0.5, but only when no
                        // bounce is already running.
                        if (Bounce == 1 && guiTexture.texture == spray)
                            Bounce = 0.5f;
                        guiTexture.texture = cisor;
                    }
                    else 
                        guiTexture.texture = spray;
            }
        if (UIelement == InterfaceElement.SwitchShadow)
		{
            // Mirrors the referenced element every frame, so this shadow follows its slide, bounce
            // and texture with its own offsets; refer must carry both InterfaceScript and
            // GUITexture.
            Position = refer.GetComponent<InterfaceScript>().Position;
            Bounce = refer.GetComponent<InterfaceScript>().Bounce;
            Rect a = GetComponent<GUITexture>().pixelInset;
            GetComponent<GUITexture>().pixelInset = new Rect(OffPos.x + PopCurve.Evaluate(Position) * (OnPos.x - OffPos.x), OffPos.y + PopCurve.Evaluate(Position) * (OnPos.y - OffPos.y), a.width, a.height);
			GetComponent<GUITexture>().texture = refer.GetComponent<GUITexture>().texture;
		}
        if (UIelement == InterfaceElement.ArrowShadow)
		{
            Position = refer.GetComponent<InterfaceScript>().Position;
            Bounce = refer.GetComponent<InterfaceScript>().Bounce;
            Rect a = GetComponent<GUITexture>().pixelInset;
            GetComponent<GUITexture>().pixelInset = new Rect(OffPos.x + PopCurve.Evaluate(Position) * (OnPos.x - OffPos.x), OffPos.y + PopCurve.Evaluate(Position) * (OnPos.y - OffPos.y), a.width, a.height);
			GetComponent<GUITexture>().texture = refer.GetComponent<GUITexture>().texture;
        }
        
        //BOUNCE
        if (Bounce < 1)
        {
            // The transform is scaled only while animating; the last step clamps Bounce to exactly
            // 1, so the final scale is ClickBounce evaluated at 1.
            Bounce = Mathf.Min(1, Bounce + Time.deltaTime * 4);
            transform.localScale = new Vector3(ClickBounce.Evaluate(Bounce) / 3, -ClickBounce.Evaluate(Bounce) / 3, 1);
		}
        // Positions every text element except Null, so GUIText elements need no placement code of
        // their own; branches below that change Position after this line take effect on screen on
        // the next frame.
        if (GetComponent<GUIText>() && UIelement!=InterfaceElement.Null)
            GetComponent<GUIText>().pixelOffset = OffPos + (OnPos - OffPos) * PopCurve.Evaluate(Position);

        if (UIelement == InterfaceElement.TutoActivate)
        {
            if (headcontrol.Instance.gameState == GameState.Launcher)
                Position = Mathf.Min(1.0f, Position + Time.deltaTime * 2.0f);
            else
                Position = Mathf.Max(0.0f, Position - Time.deltaTime * 2.0f);
            // The label shows whether the tutorial is skipped, which is the inverse of
            // ShowTutorial.
            if (headcontrol.Instance.ShowTutorial)
                GetComponent<GUIText>().text = "skip tutorial: no";
            else
                GetComponent<GUIText>().text = "skip tutorial: yes";
		}
        // Only Position changes here; on screen, this element moves only through the GUIText
        // offset line above.
        if (UIelement == InterfaceElement.StartGameButton)
        {
            if (headcontrol.Instance.gameState == GameState.Launcher)
                Position = Mathf.Min(1.0f, Position + Time.deltaTime * 2.0f);
            else
                Position = Mathf.Max(0.0f, Position - Time.deltaTime * 2.0f);
        }
        if (UIelement == InterfaceElement.Title)
        {
            if (headcontrol.Instance.gameState == GameState.Menu)
                Position = Mathf.Min(1.0f, Position + Time.deltaTime * 2.0f);
            else
                Position = Mathf.Max(0.0f, Position - Time.deltaTime * 2.0f);

            Rect a = GetComponent<GUITexture>().pixelInset;
            GetComponent<GUITexture>().pixelInset = new Rect(OffPos.x + PopCurve.Evaluate(Position) * (OnPos.x - OffPos.x), OffPos.y + PopCurve.Evaluate(Position) * (OnPos.y - OffPos.y), a.width, a.height);
        }
        // The first Life block set the texture; this one slides the icon in while damage is being
        // shown.
        if (UIelement == InterfaceElement.Life)
        {
            if (headcontrol.Instance.ShowLifeDamage)
                Position = Mathf.Min(1.0f, Position + Time.deltaTime * 2.0f);
            else
                Position = Mathf.Max(0.0f, Position - Time.deltaTime * 2.0f);

            Rect a = GetComponent<GUITexture>().pixelInset;
            GetComponent<GUITexture>().pixelInset = new Rect(OffPos.x + PopCurve.Evaluate(Position) * (OnPos.x - OffPos.x), OffPos.y + PopCurve.Evaluate(Position) * (OnPos.y - OffPos.y), a.width, a.height);
        }
        if (UIelement == InterfaceElement.PhotoInfo)
        {
            if (Photo.Show && headcontrol.Instance.CanValidate)
                Position = Mathf.Min(1.0f, Position + Time.deltaTime * 2.0f);
            else
                Position = Mathf.Max(0.0f, Position - Time.deltaTime * 2.0f);
        }
        if (UIelement == InterfaceElement.Satisfaction)
        {
            // The gauge appears during results only when neither the text box nor the damage
            // display is open.
            if (headcontrol.Instance.gameState == GameState.ShowResults && !headcontrol.Instance.textbox.GetComponent<InterfaceScript>().ShowTextBox && !headcontrol.Instance.ShowLifeDamage)
                Position = Mathf.Min(1.0f, Position + Time.deltaTime * 2.0f);
            else
                Position = Mathf.Max(0.0f, Position - Time.deltaTime * 2.0f);

            // SatisfactionShow is truncated to an int for display.
            GetComponent<GUIText>().text = "Satisfaction:\n" + ((int)(headcontrol.Instance.SatisfactionShow)).ToString();
        }
        if (UIelement == InterfaceElement.ValidateButton)
            if (GetComponent<GUIText>())
                GetComponent<GUIText>().text = Mathf.Ceil(headcontrol.Instance.Timer).ToString();
        if (UIelement == InterfaceElement.ValidateButton || UIelement == InterfaceElement.SwitchTool)
        {
            // SwitchTool shows when validation is possible and ValidateButton shows while playing;
            // either hides while the photo or the damage display is shown.
            if (((headcontrol.Instance.CanValidate && UIelement == InterfaceElement.SwitchTool && !Script_Photo.Instance.Show) || (headcontrol.Instance.Playing && UIelement == InterfaceElement.ValidateButton && !Script_Photo.Instance.Show)) && !headcontrol.Instance.ShowLifeDamage)
                Position = Mathf.Min(1.0f, Position + Time.deltaTime * 2.0f);
            else
                Position = Mathf.Max(0.0f, Position - Time.deltaTime * 2.0f);

            if (GetComponent<GUITexture>())
            {
                Rect a = GetComponent<GUITexture>().pixelInset;
                GetComponent<GUITexture>().pixelInset = new Rect(OffPos.x + PopCurve.Evaluate(Position) * (OnPos.x - OffPos.x), OffPos.y + PopCurve.Evaluate(Position) * (OnPos.y - OffPos.y), a.width, a.height);
            }
		}
        if (UIelement == InterfaceElement.Arrow)
        {
            if (headcontrol.Instance.CanValidate && !Script_Photo.Instance.Show && !headcontrol.Instance.ShowLifeDamage)
                Position = Mathf.Min(1.0f, Position + Time.deltaTime * 2.0f);
            else
                Position = Mathf.Max(0.0f, Position - Time.deltaTime * 2.0f);

            if (GetComponent<GUITexture>())
            {
                Rect a = GetComponent<GUITexture>().pixelInset;
                GetComponent<GUITexture>().pixelInset = new Rect(OffPos.x + PopCurve.Evaluate(Position) * (OnPos.x - OffPos.x), OffPos.y + PopCurve.Evaluate(Position) * (OnPos.y - OffPos.y), a.width, a.height);
            }

            // Dims the arrow that can turn no further, since OnMouseDown keeps headrotate within
            // 90..270.
            if(((headcontrol.Instance.headrotate==90 && name=="LeftArrow")||(headcontrol.Instance.headrotate==270 && name=="RightArrow")))
            {
                Color b = GetComponent<GUITexture>().color;
                GetComponent<GUITexture>().color = new Color(b.r, b.g, b.b, 0.2f);
            }
            else
            {
                Color b = GetComponent<GUITexture>().color;
                GetComponent<GUITexture>().color = new Color(b.r, b.g, b.b, 1f);
            }
		}
        if (UIelement == InterfaceElement.SwitchTool)
		{
            Color prev = GetComponent<GUITexture>().color;
            // Alpha drops to 0.2 in exactly the state where a click on this button switches tools
            // in OnMouseDown.
            if ((guiTexture.texture == cisor && headcontrol.Instance.Spray) || (guiTexture.texture==spray && !headcontrol.Instance.Spray))
            {
                guiTexture.color = new Color(prev.r, prev.g, prev.b, 0.2f);
            }
            else
            {
                guiTexture.color = new Color(prev.r, prev.g, prev.b, 1f);
            }
		}



        if (UIelement == InterfaceElement.TextBox)
        {
            if (ShowTextBox)
                Position = Mathf.Min(1.0f, Position + Time.deltaTime * 2.0f);
            else
                Position = Mathf.Max(0.0f, Position - Time.deltaTime * 2.0f);

            // When shown, x goes from 1.1 toward 0 as the curve rises; when hidden, x goes from 0
            // toward -1.1 as Position falls. For example, a curve value of 0.5 gives 0.55 while
            // showing and -0.55 while hiding.
            if (ShowTextBox)
                transform.position = new Vector3(1.1f - PopCurve.Evaluate(Position) * 1.1f, transform.position.y, 0);
            else
                transform.position = new Vector3(-1.1f + PopCurve.Evaluate(Position) * 1.1f, transform.position.y, 0);
        }
	}

    /// <summary>
    /// Unity calls this on a click over this element's GUIElement or collider; each branch acts
    /// only for its own UIelement.
    /// </summary>
    void OnMouseDown()
    {
        if (UIelement == InterfaceElement.Arrow)
        {
            // The bounce plays even when the rotation below is refused at its limit.
            Bounce = 0;
            if (name == "RightArrow" && headcontrol.Instance.headrotate < 270)
            {
                // Rotates in 90-degree steps clamped to 270, resets headappear to 0, disables the
                // collider and plays a click sound; the left arrow mirrors this down to 90.
                headcontrol.Instance.headrotate = Mathf.Min(270, headcontrol.Instance.headrotate + 90);
                headcontrol.Instance.headappear = 0;
                headcontrol.Instance.DisableCollider();
                Sound.Manager.ButtonClick.Play(transform.position);
            }

            if (name == "LeftArrow" && headcontrol.Instance.headrotate > 90)
            {
                headcontrol.Instance.headrotate = Mathf.Max(90, headcontrol.Instance.headrotate - 90);
                headcontrol.Instance.headappear = 0;
                headcontrol.Instance.DisableCollider();
                Sound.Manager.ButtonClick.Play(transform.position);
            }
        }
        if (UIelement == InterfaceElement.ValidateButton)
        {
            if (headcontrol.Instance.gameState == GameState.Game)
            {
                // Validating also turns the tutorial off, and both this button and its refer
                // element bounce.
                headcontrol.Instance.ShowTutorial = false;
                headcontrol.Instance.Validate();
                Bounce = 0;
                refer.GetComponent<InterfaceScript>().Bounce = 0;
            }
        }
        if (UIelement == InterfaceElement.InterPub)
        {
            headcontrol.Instance.ShowInterPub = false;
        }
        if (UIelement == InterfaceElement.SwitchTool)
        {
            if ((guiTexture.texture == cisor && headcontrol.Instance.Spray) || (guiTexture.texture == spray && !headcontrol.Instance.Spray))
            {
                Sound.Manager.ChangeTool.Play(transform.position);
                // Switches the tool first, so the sound that follows matches the newly selected
                // tool.
                headcontrol.Instance.SwitchTools();
                if (headcontrol.Instance.Spray)
                    Sound.Manager.PickUpSpray.Play(transform.position);
                else
                    Sound.Manager.ScissorCut.Play(transform.position);
                Bounce = 0;
            }
        }
        if (UIelement == InterfaceElement.Title)
        {
            if (headcontrol.Instance.gameState == GameState.Menu)
            {
                // Feedback plays only when PlayTransition returns true for the request.
                if (headcontrol.Instance.PlayTransition(TransitionGo.GameLaunch))
                {
                    Bounce = 0;
                    Sound.Manager.ButtonClick.Play(transform.position);
                }
            }
        }
        if (UIelement == InterfaceElement.StartGameButton)
        {
            if (headcontrol.Instance.PlayTransition(TransitionGo.GameStart))
            {
                Bounce = 0;
                Sound.Manager.ButtonClick.Play(transform.position);
            }
        }
        if (UIelement == InterfaceElement.TutoActivate)
        {
            // Toggles the tutorial in any game state, with no guard.
            headcontrol.Instance.ShowTutorial = !headcontrol.Instance.ShowTutorial;
            Bounce = 0;
            Sound.Manager.ButtonClick.Play(transform.position);
        }
        if (UIelement == InterfaceElement.TextBox)
        {
            if (ShowTextBox)
            {
                // Closes the box first; the state read afterward then chooses between checking the
                // head during a game and resetting after game over.
                headcontrol.Instance.CloseTextBox();
                Bounce = 0;
                Sound.Manager.ButtonClick.Play(transform.position);
                if (headcontrol.Instance.gameState == GameState.Game)
                    headcontrol.Instance.CheckHead();
                if (headcontrol.Instance.gameState == GameState.GameOver)
                    headcontrol.Instance.Reset();
            }
        }
    }

    /// <summary>
    /// Multiplies the pixel inset and offsets by Ratio; the font size is multiplied by (int)Ratio,
    /// so 3.3128834 grows text by only 3 while insets grow by about 3.31.
    /// </summary>
    public void ReScale(float Ratio)
    {
        if (GetComponent<GUITexture>())
        {
            Rect a = GetComponent<GUITexture>().pixelInset;
            GetComponent<GUITexture>().pixelInset = new Rect(a.x * Ratio, a.y * Ratio, a.width * Ratio, a.height * Ratio);
            OffPos *= Ratio;
            OnPos *= Ratio;
        }
        if (GetComponent<GUIText>())
        {
            GetComponent<GUIText>().pixelOffset *= Ratio;
            GetComponent<GUIText>().fontSize *= (int)Ratio;
            OffPos *= Ratio;
            OnPos *= Ratio;
        }
    }
}
