/*
 * Drives an on/off switch bound to a named option in GalvoDexAppController.options. InitToggle,
 * run once from Awake, slides the knob to the side that matches the stored option and colours it.
 * ToggleAnimation starts a slide and writes the option. FixedUpdate moves the knob to its mirrored
 * x over timeTaken seconds, then recolours it and flips value. Clicks made during a slide are
 * counted and replayed one per finished slide.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GalvoDexAppToggle : MonoBehaviour
{
	public GalvoDexAppController appController;
	public string optionToChange;

	public GameObject knob;
	public GameObject knobColor;
	public GameObject @base;
	public GameObject baseColor;
	public Color32 knobOnColor;
	public Color32 knobOffColor;
	public Color32 baseOnColor;
	public Color32 baseOffColor;

	private bool isLerping;
	private float startTime;
	public float timeTaken = 0.1f;
	private float startPosition;
	private float endPosition;
	private int clicked = 0;

    public bool value;
    public bool initialState;

    private bool inicialized = false;

	public GalvoDexAppToggle()
	{
	}

	virtual public void Awake()
	{
		
		InitToggle();
	}

	virtual public void InitToggle()
	{
        bool constantValue = true;

        if (!inicialized)
        {
            // The knob's side encodes the state: positive x is ON and negative x is OFF, so a knob
            // resting on the wrong side is slid across.
            if (appController.options.GetOptionValue(optionToChange) == constantValue)
            {

                if (knob.GetComponent<RectTransform>().localPosition.x < 0)
                    ToggleLerp();

                SetToggleStatus("ON");


            }
            else
            {

                if (knob.GetComponent<RectTransform>().localPosition.x > 0)
                    ToggleLerp();

                SetToggleStatus("OFF");
            }
            inicialized = true;
        }
		
	}

	 

	virtual public void Update()
	{
	}
	virtual public void FixedUpdate()
	{
		if (isLerping)
		{
			// Progress is the elapsed time divided by timeTaken. With timeTaken 0.1, a step 0.05 s
			// after the start puts the knob halfway, and Mathf.Lerp clamps any progress past 1 to
			// the end point.
			float timeDif = (Time.time - startTime);
			float timePercent = timeDif / timeTaken;
			float x = Mathf.Lerp(startPosition, endPosition, timePercent);
			Vector3 pos = knob.GetComponent<RectTransform>().localPosition;
			pos.x = x;
			knob.GetComponent<RectTransform>().localPosition = pos;
			
			if (timePercent >= 1)
			{
				isLerping = false;
				SetStatus();
				// value flips only when a slide finishes, so during the slide it still holds the
				// state from before the click.
				value= value ? false : true;
				if(clicked > 0)
				{
					clicked--;
					ToggleAnimation();
				}
			}
			
			
		}
		
		
	}

 
	virtual public void ToggleAnimation()
	{
        bool constantValue = true;

		if (isLerping == false)
		{
			ToggleLerp();
			// Writes 1 when value is true at the moment of the click and 0 otherwise.
			if (value == constantValue)
				appController.options.SetOption(optionToChange, 1);
			else
				appController.options.SetOption(optionToChange, 0);
		}
		else
		{
			// A click during a slide is queued rather than dropped; FixedUpdate replays it as a
			// new ToggleAnimation once the current slide completes.
			clicked ++;
		}
	}

	virtual public void ToggleLerp()
	{
		isLerping = true;
		startTime = Time.time;
		startPosition = knob.GetComponent<RectTransform>().localPosition.x;
		// The target is the mirror of the current x, so the switch relies on its two rest
		// positions lying symmetrically around zero.
		endPosition = knob.GetComponent<RectTransform>().localPosition.x * -1;
	}

	

	virtual public void SetStatus()
	{
		// A knob sitting at exactly x 0 leaves the colours unchanged.
		if (knob.GetComponent<RectTransform>().localPosition.x > 0)
			SetToggleStatus("ON");
		else if (knob.GetComponent<RectTransform>().localPosition.x < 0)
			SetToggleStatus("OFF");
	}
	

	virtual public  void SetToggleStatus(string status)
	{
		Image Image = baseColor.GetComponent<Image>();
		Image imageKnob = knobColor.GetComponent<Image>();
		
		if (status == "ON")
		{
		
			Image.color = baseOnColor;
			imageKnob.color = knobOnColor;
		}
		else if (status == "OFF")
		{
		
			Image.color = baseOffColor;
			imageKnob.color = knobOffColor;
			
		}
		
	}
		

 


}
