/*
 * Runs a timed wheel-change minigame in Unity. The car drives in, the player clicks two levers to
 * raise it, then unscrews, removes, refits and screws each wheel, clicks the levers again to lower
 * it, and the car drives off. The elapsed time is then scored into a quiz window. All of this
 * happens in Update as a per-frame state machine over carState, each lever's leverState and each
 * wheel's wheelState. animationFinished flags hold every transition until the current clip has
 * stopped. ClickHandler stores the nearest raycast hit in clickHandler.clickedObject, and later
 * steps in the same frame consume it by setting it to null.
 */
using System;
using System.Linq;
using System.Runtime;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LogicCarGame : Logic
{
    /// <summary>
    /// Seconds since startTime, rewritten every frame while the timer counts. DoEndGame scores from
    /// it and ResetGame sets it back to zero.
    /// </summary>
    public float gameTime = 0;
    [HideInInspector]
    public bool gameRunning = false;

    /// <summary>
    /// One-shot request flags, each polled once per frame in Update and cleared right after it is
    /// acted on.
    /// </summary>
    public CarGameControlClass controls = new CarGameControlClass();
    /// <summary>
    /// Its clickedObject holds the nearest collider hit by the last click. Lever, wheel and car
    /// steps clear it once they use it, so one click drives at most one transition.
    /// </summary>
    public CarGameClickHandlerClass clickHandler = new CarGameClickHandlerClass();
    /// <summary>
    /// Update pairs wheels[i] with a scene object named "click_icon_wheel" + (i + 1), so array
    /// order must match the icon numbering. Clip names are chosen from each wheel object's name.
    /// </summary>
    public WheelClass[] wheels = new WheelClass[0];
    /// <summary>
    /// Update reads levers[0] and levers[1] directly while the game runs, so at least two entries
    /// are needed then. levers[i] pairs with "click_icon_lever" + (i + 1).
    /// </summary>
    public LeverClass[] levers = new LeverClass[0];
    public GameObject car;
    /// <summary>
    /// Moves Zero → Down (drive-in started) → Up (lifted) → Ready (lowered) → Go (drive-out
    /// started). ResetGame puts it back to Zero.
    /// </summary>
    public CarState carState = CarState.Zero;
    /// <summary>
    /// False while a car clip plays. Update sets it true when the clip stops, or early for "bejon"
    /// once its clip time passes 1.6666666 s.
    /// </summary>
    public bool carAnimationFinished = true;

    /// <summary>
    /// Countdown limit in seconds. When timeLeft reaches zero, Update calls DoTimeIsUp.
    /// </summary>
    public float timeToPlay = 540;
    /// <summary>
    /// When timeLeft is at or below this many seconds, the timer label takes timerTextWarningColor.
    /// </summary>
    public float timeWarning = 11;

    /// <summary>
    /// Recomputed every frame as timeToPlay minus elapsed time and used only for the warning and
    /// time-up checks. The label shows gameTime instead.
    /// </summary>
    float timeLeft;
    /// <summary>
    /// Time.time reference for both timeLeft and gameTime. ResetTimer sets it, and Update sets it
    /// again when the drive-in starts.
    /// </summary>
    float startTime;
    public kText2D timerText;
    /// <summary>
    /// Label color used while more than timeWarning seconds remain.
    /// </summary>
    public Color timerTextNormalColor = new Color(1.1486486f, 1.1486486f, 1.1486486f);
    public Color timerTextWarningColor = new Color(1, 0, 0);

    /// <summary>
    /// Selects the counting branch of the timer block in Update. OnTextClicked starts a round only
    /// while this is false.
    /// </summary>
    bool isTimerCounting = false;
    /// <summary>
    /// When the timer is not counting and this is true, Update moves the label toward the screen
    /// center and resizes it. ResetTimer clears it.
    /// </summary>
    public bool timeToMiddle = false;

    /// <summary>
    /// Optional. When it is unassigned, DoEndGame only stops the game and shows no score.
    /// </summary>
    public WindowQuiz windowEvaluate;
    
    /// <summary>
    /// Scratch field shared by every clip lookup by wheel name. A wheel whose name matches none of
    /// the four compared names keeps whatever value the previous wheel or call left.
    /// </summary>
    string clipName;

    /// <summary>
    /// Recomputed each frame in the timeToMiddle branch as screen center minus half the background
    /// inset. For example, 1920×1080 with a 200×80 inset gives (960 − 100, 540 − 40) = (860, 500).
    /// </summary>
    Vector2 timerMiddlePosOffset;

    public override void DoEnterLogic(bool needReset)
    {
        // A new round starts on every entry; StartGame resets the scene first.
        base.DoEnterLogic(needReset);
        this.StartGame();
    }

    public override void DoExitLogic(bool needReset)
    {

        // The scene is left posed as at the start of a round: wheels, levers and car rewound, and
        // the timer hidden.
        base.DoExitLogic(needReset);
        this.ResetGame();
    }
    public override void DoContinueLogic()
    {
        // This and the override hooks below only forward to Logic.
        base.DoContinueLogic();
    }

    public override void DoGetCurrentQuestion()
    {

        base.DoGetCurrentQuestion();
    }

    public override void DoStartCurrentQuestion()
    {
        base.DoStartCurrentQuestion();
    }

    public override void ResetLogic()
    {

        base.ResetLogic();

    }

    public override void ResetData()
    {
        base.ResetData();
    }

    public override void ResetWindows()
    {
        base.ResetWindows();
    }


    /// <summary>
    /// Start sets this false and the first Update during play sets it true, so the game block in
    /// Update runs from that same first call on.
    /// </summary>
    bool initialized = false;
    public override void Awake()
    {
        // Adds colliders so that ClickHandler's raycasts can hit the parts. Only renderers that
        // are direct children of a screw or wheel object get one: a BoxCollider for screw parts
        // and a SphereCollider for wheel parts.
        base.Awake();
        Renderer ren = null;
        for (int i = 0; i < wheels.Length; i++)
        {
            foreach (Renderer ren3 in wheels[i].screw.GetComponentsInChildren(typeof(Renderer)))
            {
                ren = ren3;
                if (ren.transform.parent == wheels[i].screw.transform)
                {
                    ren.gameObject.AddComponent(typeof(BoxCollider));
                }
            }
            foreach (Renderer ren2 in wheels[i].wheel.GetComponentsInChildren(typeof(Renderer)))
            {
                ren = ren2;
                if (ren.transform.parent == wheels[i].wheel.transform)
                {
                    ren.gameObject.AddComponent(typeof(SphereCollider));
                }
            }
        }
        // Finds the first direct-child renderer of each lever. No collider is added here.
        for (int i = 0; i < levers.Length; i++)
        {
            foreach (Renderer ren4 in levers[i].lever.GetComponentsInChildren(typeof(Renderer)))
            {
                ren = ren4;
                if (ren.transform.parent == levers[i].lever.transform)
                {
                    break;
                }
            }
        }

        // Captured once, so StopSound can reach only the AudioSources that exist at Awake.
        this.allSound = (AudioSource[]) GameObject.FindObjectsOfType(typeof(AudioSource));
        this.commonClickHandler = new CommonClickHandler(10, 0.025f);
        // Poses wheels, levers and car at their start frames before the first Update.
        this.ResetGame();
    }

    AudioSource[] allSound;

    public override void Start()
    {
        base.Start();

        initialized = false;
    }

    /// <summary>
    /// originalColor, animatingObject and blinkingTo drive the blink in Update, which lerps
    /// animatingObject's material toward red or back. A click restores originalColor and clears
    /// animatingObject.
    /// </summary>
    Color originalColor;
    GameObject animatingObject;
    bool blinkingTo;

    protected CommonClickHandler commonClickHandler;

    public virtual void ClickHandler()
    {
        // Refreshes the mouse state. The raycast below runs only on a left click, so without one
        // clickedObject keeps its earlier value.
        this.commonClickHandler.Update();
        if (this.commonClickHandler.leftButton.click)
        {
            kCameraControl cam = k.cameraManager.GetCurrentCamera();
            RaycastHit[] hits = null;
            // Casts through every collider along the mouse ray, with unlimited length, on the
            // layers the current camera renders.
            hits = Physics.RaycastAll(cam.camera.ScreenPointToRay(Input.mousePosition), (float)Mathf.Infinity, cam.camera.cullingMask);
            float dist = Mathf.Infinity;
            int index = -1;
            for (int i = 0; i < hits.Length; i++)
            {
                RaycastHit hit = hits[i];
                // Accepts a hit only if it has a collider and is nearer than the best so far. For
                // hits at 12 and 5 units, index ends on the 5-unit hit.
                if (!(!hit.collider || hit.distance >= dist))
                {
                    dist = hit.distance;
                    index = i;
                }
            }
            // When nothing is hit, index stays at -1 and the previous clickedObject is left
            // unchanged.
            if (index > -1) { 
                this.clickHandler.clickedObject = hits[index].collider.gameObject;
            }
        }

        // Runs every frame, clicked or not, after the click state has been read.
        this.commonClickHandler.Reset();
    }


    public virtual void DoEndGame()
    {
        // Clearing both flags stops the state machine and the timer counting in Update. The
        // Go-state check therefore cannot call this a second time.
        this.gameRunning = false;
        this.isTimerCounting = false;

        MonoBehaviour.print("VEGE " + this.gameTime);

        if (this.windowEvaluate)
        {
            // Scores by gameTime bands: ≤25 s gives 5, ≤35 gives 4, ≤45 gives 3, ≤55 gives 2, ≤65
            // gives 1, and anything above gives 0. For example, 40.2 s gives 3, so silver = 5 − 3
            // = 2 and gold stays 0.
            int score = 0;
            if (this.gameTime <= 25)
            {
                score = 5;
            }
            else
                if (this.gameTime <= 35)
                {
                    score = 4;

                }
                else
                    if (this.gameTime <= 45)
                    {
                        score = 3;
                    }
                    else
                        if (this.gameTime <= 55)
                        {
                            score = 2;
                        }
                        else
                            if (this.gameTime <= 65)
                            {
                                score = 1;
                            }
                            else
                            {
                                score = 0;
                            }
            int max = 5;
            int gold = 0;
            int silver = max - score;

            this.windowEvaluate.SetScores(score, silver, gold, max);
            // The window is switched to its evaluate button state before it is shown.
            this.windowEvaluate.SetButtonState(QuizButtonState.Evaluate);
            this.windowEvaluate.Show();
        }
    }

    public virtual void ResetTimer()
    {
        // Stops counting, refills timeLeft, hides the label and restarts startTime. timerText is
        // written here without a null check, so it must be assigned before Awake calls ResetGame.
        this.timeToMiddle = false;
        this.timeLeft = this.timeToPlay;
        this.isTimerCounting = false;
        this.timerText.visible = false;
        this.startTime = Time.time;
    }

    public virtual void SetTimerText(string text, bool visible)
    {
        // Does nothing when timerText is unassigned; the same guard is used in SetTimerTextColor.
        if (this.timerText != null)
        {
            this.timerText.SetText(text);
            this.timerText.visible = visible;
        }
    }

    public virtual void SetTimerTextColor(Color color)
    {
        if (this.timerText != null)
        {
            this.timerText.textColor = color;

        }
    }

    public virtual void DoTimeIsUp()
    {
        // Ends the round exactly as a finished drive-out does.
        this.isTimerCounting = false;
        this.DoEndGame();
    }

    public virtual string FormatTime(float time)
    {
        // Works in hundredths of a second. For 75.3 s: 7530 → mins = floor(7530/6000) = 1; (7530 %
        // 6000)/100 = 15.3, ceil 16, minus 1 gives 15, so the result is "1:15".
        float time100 = time * 100;
        int mins = (int)Mathf.Floor(time100 / 6000);
        int secs = (int)(Mathf.Ceil((time100 % 6000) / 100) - 1);
        // The clamp covers whole minutes. For 60 s, 0/100 = 0, ceil 0, minus 1 gives −1, which is
        // clamped to 0, so the result is "1:00".
        if (secs < 0)
            secs = 0;
        return String.Format("{0:0}:{1:00}", mins, secs);
    }

    public virtual void ResetGame()
    {
        // Rewinds everything to the first frame of a round. gameRunning is left as it is; StopGame
        // and StartGame set it around this call.
        this.ResetTimer();

        if (this.windowEvaluate)
        {
            this.windowEvaluate.Hide();
        }

        this.gameTime = 0;

        for (int i = 0; i < this.wheels.Length; i++)
        {

            string objname = this.wheels[i].wheel.name;

            // Picks the start clip by the wheel object's name. The four names are compared
            // separately, so only an exact match changes clipName.
            if (objname == "balElsoKerekek")
                clipName = "bEstart";
            if (objname == "balHatsoKerekek")
                clipName = "bHstart";
            if (objname == "jobbElsoKerekek")
                clipName = "jEstart";
            if (objname == "jobbHatsoKerekek")
                clipName = "jHstart";

            // The AnimationState indexer converts to false when no state has that name, so a wheel
            // without the clip is skipped and keeps its states.
            if (this.wheels[i].wheel.animation[clipName])
            {
                this.wheels[i].wheel.animation.clip = this.wheels[i].wheel.animation[clipName].clip;
                this.wheels[i].wheel.animation.Play();
                this.wheels[i].wheelState = WheelState.Zero;
                this.wheels[i].animationFinished = true;
                this.wheels[i].wheel1IsClickable = false;
                this.wheels[i].wheel2IsClickable = false;
                this.wheels[i].screwIsClickable = false;
            }
        }
        for (int i = 0; i < this.levers.Length; i++)
        {
            // Every lever must have a "start" state, because there is no check here.
            this.levers[i].lever.animation.clip = this.levers[i].lever.animation["start"].clip;
            this.levers[i].lever.animation.Play();
            this.levers[i].leverState = LeverState.Off;
            this.levers[i].animationFinished = true;
            this.levers[i].leverIsClickable = true;
        }

        // Posing the car at time 0 of "bejon" by Sample and then Stop holds it at the drive-in's
        // first frame without playing it. The Zero state makes the next running Update play it.
        this.car.animation.clip = this.car.animation["bejon"].clip;
        this.car.animation["bejon"].time = 0;
        this.car.animation.Sample();
        this.car.animation.Stop();

        this.carState = CarState.Zero;
        this.carAnimationFinished = true;
    }

    public virtual void StopGame()
    {
        // Clears the running flag first, then rewinds the scene.
        this.gameRunning = false;
        this.ResetGame();
    }

    public virtual void StartGame()
    {
        // Resets first so every round starts from Zero. On the next Update the Zero branch starts
        // the drive-in and sets startTime again.
        this.ResetGame();
        this.gameRunning = true;
        this.isTimerCounting = true;
    }

    public override void Update()
    {
        // Always true. Each "== and" below is the same as testing the flag for true.
        bool and = true;
        base.Update();

        if (Application.isPlaying && !initialized)
        {
            initialized = true;
        }
        if (Application.isPlaying && initialized)
        {
            this.ClickHandler();

            // A click while an object blinks restores its original color and ends the blink.
            if ((bool)animatingObject && this.clickHandler.clickedObject)
            {
                animatingObject.renderer.material.color = originalColor;
                animatingObject = null;
            }
            // timerText must be assigned here as well, because both component getters are called
            // on it every frame.
            GUIText guitext = this.timerText.GetGUITextComponent();
            GUITexture guitexture = this.timerText.GetGUIBackgroundComponent();

            if (this.isTimerCounting)
            {
                // For example, timeToPlay 540, startTime 100 and Time.time 130 give timeLeft 510
                // and gameTime 30.
                this.timeLeft = this.timeToPlay - (Time.time - this.startTime);
                this.gameTime = Time.time - this.startTime;

                if (this.timeLeft <= this.timeWarning)
                {
                    this.SetTimerTextColor(this.timerTextWarningColor);
                }
                else
                {
                    this.SetTimerTextColor(this.timerTextNormalColor);
                }

                // On reaching zero, timeLeft is clamped and the round ends. The label below is
                // still updated once with the final gameTime.
                if (this.timeLeft <= 0)
                {
                    this.timeLeft = 0;
                    this.isTimerCounting = false;
                    this.DoTimeIsUp();
                }
                this.SetTimerText(FormatTime(this.gameTime), true);

                if (!this.timeToMiddle && guitexture && guitext)
                {
                    // Eases the font size toward 60 and the offsets toward zero. The int cast
                    // rounds each frame's step down, so at deltaTime 0.016 a size of 80 becomes
                    // 79.68, which is stored as 79.
                    guitext.fontSize = (int)Mathf.Lerp(guitext.fontSize, 60, Time.deltaTime);

                    float pY;
                    pY = Mathf.Lerp(guitext.pixelOffset.y, 0, Time.deltaTime);
                    Vector2 vec2 = guitext.pixelOffset;
                    vec2.y = pY;
                    guitext.pixelOffset = vec2;
                    this.timerText.fixedOffset = Vector2.Lerp(this.timerText.fixedOffset, Vector2.zero, Time.deltaTime * 7.5f);
                }
            }
            else if (this.timeToMiddle)
            {
                if (guitexture && guitext)
                {
                    Vector2 vec2;
                    float pY;
                    // The size target comes from fixedOffset.y × 1.5. The y-offset target uses
                    // integer math, so fontSize 60 gives 360 / −40 = −9.
                    guitext.fontSize = (int)Mathf.Lerp(guitext.fontSize, this.timerText.fixedOffset.y * 1.5f, Time.deltaTime * 5);
                    pY = Mathf.Lerp(guitext.pixelOffset.y, guitext.fontSize * 6 / -40, Time.deltaTime * 5);
                    vec2 = guitext.pixelOffset;
                    vec2.y = pY;
                    guitext.pixelOffset = vec2;
                    this.timerMiddlePosOffset = new Vector2((Screen.width / 2) - (guitexture.pixelInset.width / 2), (Screen.height / 2) - (guitexture.pixelInset.height / 2));
                    this.timerText.fixedOffset = Vector2.Lerp(this.timerText.fixedOffset, this.timerMiddlePosOffset, Time.deltaTime * 2);
                }
            }
            else
            {
                // Same easing back to size 60 and zero offsets as in the counting branch, used
                // while the timer is stopped.
                if (guitexture && guitext)
                {
                    guitext.fontSize = (int)Mathf.Lerp(guitext.fontSize, 60, Time.deltaTime);
                    float pY = Mathf.Lerp(guitext.pixelOffset.y, 0, Time.deltaTime);
                    Vector2 vec2 = guitext.pixelOffset;
                    vec2.y = pY;
                    guitext.pixelOffset = vec2;
                    this.timerText.fixedOffset = Vector2.Lerp(this.timerText.fixedOffset, Vector2.zero, Time.deltaTime * 7.5f);
                }
            }

            // Each control flag is handled once and then cleared. end takes effect only while a
            // round runs, so it cannot score an idle scene.
            if (controls.reset == true)
            {
                this.ResetGame();
                controls.reset = false;
            }

            if (controls.play == true)
            {
                this.StartGame();
                controls.play = false;
            }

            if (controls.stop == true)
            {
                this.StopGame();
                controls.stop = false;
            }

            if (controls.end == true)
            {
                if (gameRunning)
                    this.DoEndGame();
                controls.end = false;
            }

            // Lever clicks are handled before the state machine in the same frame. A hit counts if
            // its parent is the lever itself or a "click_icon_leverN" object with matching N.
            if (this.clickHandler.clickedObject)
            {
                for (int i = 0; i < this.levers.Length; i++)
                {

                    if (this.clickHandler.clickedObject.transform.parent == this.levers[i].lever.transform || (this.clickHandler.clickedObject.transform.parent != null && this.clickHandler.clickedObject.transform.parent.gameObject.name == "click_icon_lever" + (i + 1)))
                    {
                        // Both this lever and the car must be idle, so clicks during any lever or
                        // car clip are ignored.
                        if ((this.levers[i].animationFinished == and) && (this.carAnimationFinished == and))
                        {
                            // Off → On is allowed only after the drive-in (car Down) and plays
                            // "odatol". The break ends the loop once one lever has used the click.
                            if (this.levers[i].leverState == LeverState.Off && this.carState == CarState.Down)
                            {
                                this.levers[i].leverState = LeverState.On;
                                this.levers[i].animationFinished = false;
                                levers[i].lever.animation.clip = levers[i].lever.animation["odatol"].clip;
                                levers[i].lever.animation.Play();
                                levers[i].leverIsClickable = false;
                                MonoBehaviour.print(this.clickHandler.clickedObject.name + " Off - > On");
                                this.clickHandler.clickedObject = null;
                                break;
                            }
                            else
                                if (this.levers[i].leverState == LeverState.Down && this.carState == CarState.Ready)
                                {
                                    this.levers[i].leverState = LeverState.Off;
                                    this.levers[i].animationFinished = false;
                                    levers[i].lever.animation.clip = levers[i].lever.animation["elvesz"].clip;
                                    levers[i].lever.animation.Play();
                                    levers[i].leverIsClickable = false;
                                    MonoBehaviour.print(this.clickHandler.clickedObject.name + " On - > Off");
                                    this.clickHandler.clickedObject = null;
                                    break;
                                }
                        }
                    }
                }
            }

            if (this.gameRunning)
            {


                // The first running frame starts the drive-in, makes both levers clickable and
                // moves startTime here, so round timing begins with the drive-in.
                if (this.carState == CarState.Zero)
                {
                    this.StopSound("cam07_pit_all");
                    this.car.animation.clip = this.car.animation["bejon"].clip;
                    this.car.animation.Play();
                    this.carAnimationFinished = false;
                    this.levers[0].leverIsClickable = true;
                    this.levers[1].leverIsClickable = true;
                    this.carState = CarState.Down;
                    this.startTime = Time.time;
                }
                else
                    if (this.carState == CarState.Ready && this.carAnimationFinished && levers[0].leverState == LeverState.Off && levers[0].animationFinished && levers[1].leverState == LeverState.Off && levers[1].animationFinished)
                    {
                        this.StopSound("cam07_pit_all");
                        this.car.animation.clip = this.car.animation["kimegy"].clip;
                        this.car.animation.Play();
                        this.carAnimationFinished = false;
                        this.carState = CarState.Go;
                    }
                // Ends the round once the drive-out clip has stopped. DoEndGame clears
                // gameRunning, so this fires once.
                if (this.carState == CarState.Go && this.carAnimationFinished)
                {
                    this.DoEndGame();
                }

                // The lift and working steps run only while both levers and the car are idle.
                if (this.levers[0].animationFinished && this.levers[1].animationFinished && (this.carAnimationFinished == and))
                {
                    if (this.levers[0].leverState == LeverState.On && this.levers[1].leverState == LeverState.On)
                    {
                        // True only if every wheel is screwed back on (FelCsavaroz) and idle.
                        bool protoDown = true;
                        for (int j = 0; j < this.wheels.Length; j++)
                        {
                            if (this.wheels[j].wheelState != WheelState.FelCsavaroz || this.wheels[j].animationFinished != and)
                            {
                                protoDown = false;
                                break;
                            }
                        }
                        if (!protoDown)
                        {
                            // With both levers On and the car Down, plays the lift clips on both
                            // levers and the car and locks the levers.
                            if (this.carState == CarState.Down)
                            {
                                levers[0].lever.animation.clip = levers[0].lever.animation["felemel"].clip;
                                levers[0].lever.animation.Play();
                                levers[0].animationFinished = false;
                                levers[1].lever.animation.clip = levers[1].lever.animation["felemel"].clip;
                                levers[1].lever.animation.Play();
                                levers[1].animationFinished = false;
                                levers[0].leverIsClickable = false;
                                levers[1].leverIsClickable = false;
                                car.animation.clip = car.animation["kocsi_felemel"].clip;
                                this.car.animation.Play();
                                this.carAnimationFinished = false;
                                this.carState = CarState.Up;
                            }
                            else
                                if (this.carState == CarState.Up)
                                {

                                    // After the lift, each wheel plays its "start 1" clip and only
                                    // its screw becomes clickable.
                                    for (int i = 0; i < this.wheels.Length; i++)
                                    {
                                        string objname = this.wheels[i].wheel.name;
                                        if (objname == "balElsoKerekek")
                                            this.clipName = this.clipName = "bEstart 1";
                                        if (objname == "balHatsoKerekek")
                                            this.clipName = "bHstart 1";
                                        if (objname == "jobbElsoKerekek")
                                            this.clipName = "jEstart 1";
                                        if (objname == "jobbHatsoKerekek")
                                            this.clipName = "jHstart 1";

                                        if (this.wheels[i].wheel.animation[clipName])
                                        {
                                            this.wheels[i].wheel.animation.clip = this.wheels[i].wheel.animation[clipName].clip;
                                            this.wheels[i].wheel.animation.Play();
                                            this.wheels[i].screwIsClickable = true;
                                            this.wheels[i].wheel1IsClickable = false;
                                            this.wheels[i].wheel2IsClickable = false;
                                            this.wheels[i].animationFinished = false;
                                        }
                                    }

                                    this.car.animation.clip = this.car.animation["kocsi_nincs_kerek"].clip;
                                    this.car.animation.Play();
                                    this.carAnimationFinished = false;
                                    // Setting both levers to Up leaves the On branch, so these
                                    // clips start only once and the working phase below takes
                                    // over.
                                    this.levers[0].leverState = LeverState.Up;
                                    this.levers[1].leverState = LeverState.Up;
                                }
                        }
                    }
                    else
                        if (this.levers[0].leverState == LeverState.Up && this.levers[1].leverState == LeverState.Up)
                        {
                            // The levers become clickable only when all wheels are screwed back
                            // and idle. For example, with three wheels done and one in FelTesz,
                            // down is false and the lever icons hide.
                            bool down = true;
                            levers[0].leverIsClickable = true;
                            levers[1].leverIsClickable = true;
                            for (int i = 0; i < this.wheels.Length; i++)
                            {
                                if (this.wheels[i].wheelState != WheelState.FelCsavaroz || this.wheels[i].animationFinished != and)
                                {
                                    down = false;
                                    levers[0].leverIsClickable = false;
                                    levers[1].leverIsClickable = false;
                                    break;
                                }
                            }

                            if (this.clickHandler.clickedObject)
                            {
                                // A click on either lever, or on either lever icon's child, lowers
                                // the car, but only when down is true. It plays each wheel's
                                // finish clip, "leereszt" on both levers, "kocsi_letesz" on the
                                // car, and sets the car to Ready.
                                if (this.clickHandler.clickedObject.transform.parent == this.levers[0].lever.transform || this.clickHandler.clickedObject.transform.parent == this.levers[1].lever.transform
                                    || (this.clickHandler.clickedObject.transform.parent != null && (this.clickHandler.clickedObject.transform.parent.gameObject.name == "click_icon_lever1"
                                     || this.clickHandler.clickedObject.transform.parent.gameObject.name == "click_icon_lever2")))
                                {

                                    if (down)
                                    {
                                        for (int i = 0; i < this.wheels.Length; i++)
                                        {
                                            string objname = this.wheels[i].wheel.name;

                                            if (objname == "balElsoKerekek")
                                                this.clipName = "bEfinish";
                                            if (objname == "balHatsoKerekek")
                                                this.clipName = "bHfinish";
                                            if (objname == "jobbElsoKerekek")
                                                this.clipName = "jEfinish";
                                            if (objname == "jobbHatsoKerekek")
                                                this.clipName = "jHfinish";

                                            if (this.wheels[i].wheel.animation[clipName])
                                            {
                                                this.wheels[i].wheel.animation.clip = this.wheels[i].wheel.animation[clipName].clip;
                                                this.wheels[i].wheel.animation.Play();
                                                this.wheels[i].animationFinished = false;
                                            }
                                        }
                                        this.levers[0].lever.animation.clip = this.levers[0].lever.animation["leereszt"].clip;
                                        this.levers[0].lever.animation.Play();
                                        this.levers[0].animationFinished = false;

                                        this.levers[0].leverState = LeverState.Down;

                                        this.levers[1].lever.animation.clip = this.levers[1].lever.animation["leereszt"].clip;
                                        this.levers[1].lever.animation.Play();
                                        this.levers[1].animationFinished = false;

                                        this.levers[1].leverState = LeverState.Down;

                                        this.car.animation.clip = this.car.animation["kocsi_letesz"].clip;
                                        this.car.animation.Play();
                                        this.carState = CarState.Ready;
                                        this.carAnimationFinished = false;
                                    }
                                }

                                // clickedObject is not cleared after the lowering step, so each
                                // wheel is still tested against the same click.
                                for (int i = 0; i < this.wheels.Length; i++)
                                {

                                    bool clickedWheel1 = false;
                                    bool clickedWheel3 = false;
                                    if (this.clickHandler.clickedObject.transform.parent)
                                    {
                                        // clickedWheel1 means a direct child of the wheel was hit
                                        // and clickedWheel3 a direct child of the screw. A hit
                                        // with no parent matches neither.
                                        clickedWheel1 = (this.clickHandler.clickedObject.transform.parent == this.wheels[i].wheel.transform);
                                        clickedWheel3 = (this.clickHandler.clickedObject.transform.parent == this.wheels[i].screw.transform);
                                        // A click on this wheel's icon sets both flags, so it
                                        // advances whichever step is current.
                                        if (this.clickHandler.clickedObject.transform.parent.gameObject.name == "click_icon_wheel" + (i + 1))
                                        {
                                            clickedWheel1 = true;
                                            clickedWheel3 = true;
                                        }
                                    }

                                    if (clickedWheel1 || clickedWheel3)
                                    {
                                        // Each wheel goes Zero → LeCsavaroz → LeVesz → FelTesz →
                                        // FelCsavaroz. Every step clears animationFinished and
                                        // breaks out of the loop, so one click advances one step
                                        // and the next click waits for the clip to end.
                                        if (this.wheels[i].animationFinished)
                                        {
                                            if (this.wheels[i].wheelState == WheelState.Zero)
                                            {
                                                if (clickedWheel3)
                                                {
                                                    // Unscrewing plays "furas" on the screw. The screw
                                                    // must carry a ParticleAndSoundPlayer, because the
                                                    // cast result is used without a check.
                                                    this.wheels[i].screw.animation.clip = this.wheels[i].screw.animation["furas"].clip;
                                                    this.wheels[i].screw.animation.Play();
                                                    this.wheels[i].wheelState = WheelState.LeCsavaroz;
                                                   ParticleAndSoundPlayer pSound = (ParticleAndSoundPlayer) wheels[i].screw.GetComponent(typeof(ParticleAndSoundPlayer));
                                                    pSound.DoSounds(0);
                                                    this.wheels[i].animationFinished = false;
                                                    this.wheels[i].screwIsClickable = false;
                                                    this.wheels[i].wheel1IsClickable = true;
                                                    this.wheels[i].wheel2IsClickable = false;
                                                    MonoBehaviour.print(this.wheels[i].screw.name + " <- fur");
                                                    this.clickHandler.clickedObject = null;
                                                    break;

                                                }
                                            }
                                            // Wheel removal needs a wheel-part click whose object
                                            // name does not contain "yellow"; IndexOf returns −1
                                            // when the text is absent.
                                            if (this.wheels[i].wheelState == WheelState.LeCsavaroz && this.clickHandler.clickedObject.name.IndexOf("yellow") == -1)
                                            {
                                                if (clickedWheel1)
                                                {
                                                    string objname = this.wheels[i].wheel.name;

                                                    if (objname == "balElsoKerekek")
                                                        this.clipName = "bElevesz";
                                                    if (objname == "balHatsoKerekek")
                                                        this.clipName = "bHlevesz";
                                                    if (objname == "jobbElsoKerekek")
                                                        this.clipName = "jElevesz";
                                                    if (objname == "jobbHatsoKerekek")
                                                        this.clipName = "jHlevesz";
                                                    this.wheels[i].wheel.animation.clip = this.wheels[i].wheel.animation[clipName].clip;
                                                    this.wheels[i].wheel.animation.Play();
                                                    this.wheels[i].wheelState = WheelState.LeVesz;
                                                    this.wheels[i].animationFinished = false;
                                                    this.wheels[i].wheel1IsClickable = false;
                                                    this.wheels[i].wheel2IsClickable = true;
                                                    this.wheels[i].screwIsClickable = false;
                                                    MonoBehaviour.print(this.wheels[i].wheel.name + " <- levesz");
                                                    this.clickHandler.clickedObject = null;
                                                    break;

                                                }
                                            }
                                            // Refitting the wheel excludes clicked objects whose
                                            // name contains "white".
                                            if (this.wheels[i].wheelState == WheelState.LeVesz && this.clickHandler.clickedObject.name.IndexOf("white") == -1)
                                            {
                                                if (clickedWheel1)
                                                {

                                                    string objname = this.wheels[i].wheel.name;
                                                    if (objname == "balElsoKerekek")
                                                        this.clipName = "bEfeltesz";
                                                    if (objname == "balHatsoKerekek")
                                                        this.clipName = "bHfeltesz";
                                                    if (objname == "jobbElsoKerekek")
                                                        this.clipName = "jEfeltesz";
                                                    if (objname == "jobbHatsoKerekek")
                                                        this.clipName = "jHfeltesz";
                                                    this.wheels[i].wheel.animation.clip = this.wheels[i].wheel.animation[clipName].clip;
                                                    this.wheels[i].wheel.animation.Play();
                                                    this.wheels[i].wheelState = WheelState.FelTesz;
                                                    this.wheels[i].animationFinished = false;
                                                    this.wheels[i].wheel1IsClickable = false;
                                                    this.wheels[i].wheel2IsClickable = false;
                                                    this.wheels[i].screwIsClickable = true;
                                                    MonoBehaviour.print(this.wheels[i].wheel.name + " <- feltesz");
                                                    this.clickHandler.clickedObject = null;
                                                    break;

                                                }
                                            }
                                            // Screwing back uses the same "furas" screw clip and
                                            // sound as unscrewing. It leaves every part of this
                                            // wheel unclickable.
                                            if (this.wheels[i].wheelState == WheelState.FelTesz)
                                            {
                                                if (clickedWheel3)
                                                {
                                                    this.wheels[i].screw.animation.clip = this.wheels[i].screw.animation["furas"].clip;
                                                    this.wheels[i].screw.animation.Play();
                                                    this.wheels[i].wheelState = WheelState.FelCsavaroz;
                                                   ParticleAndSoundPlayer pSound = (ParticleAndSoundPlayer) wheels[i].screw.GetComponent(typeof(ParticleAndSoundPlayer));
                                                    pSound.DoSounds(0);
                                                    this.wheels[i].animationFinished = false;
                                                    this.wheels[i].screwIsClickable = false;
                                                    this.wheels[i].wheel1IsClickable = false;
                                                    this.wheels[i].wheel2IsClickable = false;
                                                    MonoBehaviour.print(this.wheels[i].screw.name + " <- fur");
                                                    this.clickHandler.clickedObject = null;
                                                    break;

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                }
                if ((bool)animatingObject)
                {
                    // Moves the color toward red or back toward originalColor by 2.5 × deltaTime
                    // per frame. The target flips once every RGB channel of the difference is at
                    // most 0.1.
                    if (blinkingTo)
                    {
                        animatingObject.renderer.material.color = Color.Lerp(animatingObject.renderer.material.color, new Color(1, 0, 0, 1), Time.deltaTime * 2.5f);
                    }
                    else
                    {
                        animatingObject.renderer.material.color = Color.Lerp(animatingObject.renderer.material.color, originalColor, Time.deltaTime * 2.5f);

                    }
                    Color col = new Color();
                    Vector3 col3 = new Vector3();
                    float less = 0.1f;
                    // Vector3.Min equals col3 only when each channel is at most 0.1, so negative
                    // differences also count as close. For example, (0.95, 0.05, 0.02) minus red
                    // gives (−0.05, 0.05, 0.02), which flips the target back.
                    col = animatingObject.renderer.material.color - new Color(1, 0, 0, 1);
                    col3 = new Vector3(col.r, col.g, col.b);
                    if (blinkingTo && Vector3.Min(col3, new Vector3(less, less, less)) == col3) { blinkingTo = false; }
                    col = animatingObject.renderer.material.color - this.originalColor;
                    col3 = new Vector3(col.r, col.g, col.b);
                    if (!blinkingTo && Vector3.Min(col3, new Vector3(less, less, less)) == col3) { blinkingTo = true; }
                }




                for (int i = 0; i < this.levers.Length; i++)
                {
                    // Reads the time of whatever clip is set on the lever, so every lever needs a
                    // clip assigned. The start clip set in ResetGame covers this.
                    this.levers[i].animationTime = this.levers[i].lever.animation[this.levers[i].lever.animation.clip.name].time;
                    if (!(this.levers[i].animationFinished) && !this.levers[i].lever.animation.isPlaying)
                    {
                        this.levers[i].animationFinished = true;
                    }
                }

                for (int i = 0; i < this.wheels.Length; i++)
                {
                    this.wheels[i].animationTime = this.wheels[i].wheel.animation[this.wheels[i].wheel.animation.clip.name].time;
                    // A wheel counts as idle only when both its wheel and screw animations have
                    // stopped, because the screw steps play on the screw object.
                    if (!(this.wheels[i].animationFinished) && !this.wheels[i].wheel.animation.isPlaying && !this.wheels[i].screw.animation.isPlaying)
                    {
                        this.wheels[i].animationFinished = true;
                    }
                }

                    // A clickable lever's icon is moved onto "click_icon_leverN_pivot" and shown;
                    // otherwise it is hidden. The pivot must exist whenever the icon does.
                    for (int i = 0; i < this.levers.Length; i++)
                    {
                        if (this.levers[i].leverIsClickable)
                        {
                            if (GameObject.Find("click_icon_lever" + (i + 1)))
                            {
                                GameObject.Find("click_icon_lever" + (i + 1)).transform.position = GameObject.Find("click_icon_lever" + (i + 1) + "_pivot").transform.position;
                                ((Renderer)GameObject.Find("click_icon_lever" + (i + 1)).GetComponentInChildren(typeof(Renderer))).enabled = true;
                            }
                        }
                        else
                        {
                            if (GameObject.Find("click_icon_lever" + (i + 1)))
                                ((Renderer)GameObject.Find("click_icon_lever" + (i + 1)).GetComponentInChildren(typeof(Renderer))).enabled = false;
                        }
                    }
                    // An idle wheel's icon sits on the part the next step expects: the screw
                    // renderer, or the wheel's first or second child renderer. The three visible
                    // branches call Find without a null test, so each "click_icon_wheelN" must
                    // exist.
                    for (int i = 0; i < this.wheels.Length; i++)
                    {
                        if (this.wheels[i].animationFinished)
                        {
                            if (this.wheels[i].screwIsClickable)
                            {
                                GameObject.Find("click_icon_wheel" + (i + 1)).transform.position = ((Renderer)this.wheels[i].screw.GetComponentInChildren(typeof(Renderer))).transform.position;
                                ((Renderer)GameObject.Find("click_icon_wheel" + (i + 1)).GetComponentInChildren(typeof(Renderer))).enabled = true;
                            }
                            else
                                if (this.wheels[i].wheel1IsClickable)
                                {
                                    GameObject.Find("click_icon_wheel" + (i + 1)).transform.position = this.wheels[i].wheel.GetComponentsInChildren(typeof(Renderer))[0].transform.position;
                                    ((Renderer)GameObject.Find("click_icon_wheel" + (i + 1)).GetComponentInChildren(typeof(Renderer))).enabled = true;
                                }
                                else
                                    if (this.wheels[i].wheel2IsClickable)
                                    {
                                        GameObject.Find("click_icon_wheel" + (i + 1)).transform.position = this.wheels[i].wheel.GetComponentsInChildren(typeof(Renderer))[1].transform.position;
                                        ((Renderer)GameObject.Find("click_icon_wheel" + (i + 1)).GetComponentInChildren(typeof(Renderer))).enabled = true;
                                    }
                                    else
                                        if (GameObject.Find("click_icon_wheel" + (i + 1)))
                                            ((Renderer)GameObject.Find("click_icon_wheel" + (i + 1)).GetComponentInChildren(typeof(Renderer))).enabled = false;

                            // Any click still unused is dropped here whenever at least one wheel
                            // is idle, so it does not carry over to the next frame.
                            this.clickHandler.clickedObject = null;
                        }
                        else
                            if (GameObject.Find("click_icon_wheel" + (i + 1)))
                                ((Renderer)GameObject.Find("click_icon_wheel" + (i + 1)).GetComponentInChildren(typeof(Renderer))).enabled = false;
                    }

                    // The drive-in counts as finished once its clip time passes 1.6666666 s, which
                    // makes the levers usable before the clip ends.
                    if (!this.carAnimationFinished && this.car.animation.clip.name == "bejon" && this.car.animation[this.car.animation.clip.name].time > 1.6666666f)
                    {
                        this.clickHandler.clickedObject = null;
                        this.carAnimationFinished = true;

                    }
                    // Any other car clip finishes when it stops playing. Clicks made during it are
                    // discarded.
                    if (!this.carAnimationFinished && !this.car.animation.isPlaying)
                    {
                        this.clickHandler.clickedObject = null;
                        this.carAnimationFinished = true;
                    }
                

            }
        }

    }

    public virtual void StopSound(string name)
    {
        // Stops only the first source in allSound whose GameObject name matches. With no match,
        // nothing happens.
        foreach (AudioSource source in allSound)
        {
            if(source.name == name)
            {
                source.Stop();
                return;
            }
            
        }
    }

    public virtual void OnTextClicked(params object[] @params)
    {
        // params[0] must be a MonoBehaviour, because the as-cast gives null otherwise and reading
        // gameObject then fails. Clicking the timer label while the timer is stopped starts a full
        // new round.
        if (this.timerText.gameObject == (@params[0] as MonoBehaviour).gameObject && !isTimerCounting)
        {
            this.StartGame();
        }
    }
}
