/*
 * Holds the editor-side line base marker and the global settings that push shared line properties
 * onto kLine components. kLineBase only draws gizmos: an icon at its position and, when selected,
 * a black connector to its assigned kLine. Each LineSetting* class pairs one value with an
 * overrideProperty flag. kLineGlobalSettings.Awake walks every kLine below it, including inactive
 * ones, and copies only the flagged values into each line's fields.
 */
using UnityEngine;

/// <summary>
/// Engine which handles the base of the line.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Line/LineBase")]
public class kLineBase : kAsset {

	public kLine line = null;

	public override void OnDrawGizmos() {
		Gizmos.DrawIcon(this.transform.position, "Gizmo Line Base Object");
	}

	public override void OnDrawGizmosSelected() {
		// The connector is only drawn once a kLine has been assigned; with none set, the selection
		// gizmo stays empty.
		if (this.line)
		{
            Gizmos.color = new Color(0, 0, 0);
			Gizmos.DrawLine(this.transform.position, this.line.transform.position);
		}
	}

	public override void Main() {
	}
}

[System.Serializable]
public class LineSettingColor {
    public Color color = new Color(0, 0, 0);
	public bool overrideProperty = false;
}

[System.Serializable]
public class LineSettingWidth {
	public float lineWidth = 0.02F;
	public bool overrideProperty = false;
}

[System.Serializable]
public class LineSettingSymbol {
	public LineEndSymbol symbol = LineEndSymbol.None;
	public bool overrideProperty = false;
}

[System.Serializable]
public class LineSettingSymbolScale {
	public Vector3 symbolScale = new Vector3(1, 1, 1);
	public bool overrideProperty = false;
}

[System.Serializable]
public class LineSettingTintColor {
	public Color tintColor = new Color(0.5F, 0.5F, 0.5F, 1);
	public bool overrideProperty = false;
}

[System.Serializable]
public class LineSettingRenderQueue {
	/// <summary>
	/// Defaults to the same 3005 that kLine starts with.
	/// </summary>
	public int renderQueue = 3005;
	public bool overrideProperty = false;
}

[System.Serializable]
public class LineSettingVisible {
	public bool visible = true;
	/// <summary>
	/// Unlike the other settings, this override is on by default, so every child line's visible
	/// flag is set from this value unless the flag is cleared.
	/// </summary>
	public bool overrideProperty = true;
}

/// <summary>
/// Engine which handles global configurations on/for all lines.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Line/LineGlobalSettings")]
public class kLineGlobalSettings : kAsset {
	public LineSettingColor baseColor = new LineSettingColor();
	public LineSettingWidth baseLineWidth = new LineSettingWidth();
	public LineSettingSymbol baseSymbol = new LineSettingSymbol();
	public LineSettingSymbolScale baseSymbolScale = new LineSettingSymbolScale();
	public LineSettingColor peakColor = new LineSettingColor();
	public LineSettingWidth peakLineWidth = new LineSettingWidth();
	public LineSettingSymbol peakSymbol = new LineSettingSymbol();
	public LineSettingSymbolScale peakSymbolScale = new LineSettingSymbolScale();
	public LineSettingTintColor tintColor = new LineSettingTintColor();
	public LineSettingRenderQueue renderQueue = new LineSettingRenderQueue();
	public LineSettingVisible visible = new LineSettingVisible();

	public override void Awake() {
		// The true argument includes inactive children, so lines whose GameObjects are inactive
		// still receive the settings.
		Component[] components = this.GetComponentsInChildren(typeof(kLine), true);
		foreach (kLine kLine in components) {
			// Lines with ignoreGlobalSettings keep their own values for everything except
			// visibility, which is applied outside this check.
			if (kLine && !kLine.ignoreGlobalSettings) {
				if (this.baseColor.overrideProperty) {
					// Values are written straight into the line's fields. kLine reads colours and
					// symbols when it builds its renderer and symbols. Widths and symbol scales
					// are read again on every draw.
					kLine.@base.color = this.baseColor.color;
				}
				if (this.baseLineWidth.overrideProperty) {
					kLine.@base.lineWidth = this.baseLineWidth.lineWidth;
				}
				if (this.baseSymbol.overrideProperty) {
					kLine.@base.symbol = this.baseSymbol.symbol;
				}
				if (this.baseSymbolScale.overrideProperty) {
					kLine.@base.symbolScale = this.baseSymbolScale.symbolScale;
				}
				if (this.peakColor.overrideProperty) {
					kLine.peak.color = this.peakColor.color;
				}
				if (this.peakLineWidth.overrideProperty) {
					kLine.peak.lineWidth = this.peakLineWidth.lineWidth;
				}
				if (this.peakSymbol.overrideProperty) {
					kLine.peak.symbol = this.peakSymbol.symbol;
				}
				if (this.peakSymbolScale.overrideProperty) {
					kLine.peak.symbolScale = this.peakSymbolScale.symbolScale;
				}
				if (this.tintColor.overrideProperty) {
					kLine.tintColor = this.tintColor.tintColor;
				}
				if (this.renderQueue.overrideProperty) {
					kLine.renderQueue = this.renderQueue.renderQueue;
				}
			}
			// Applied to every found line, including those that ignore global settings.
			if (this.visible.overrideProperty) {
				kLine.visible = this.visible.visible;
			}
		}
	}

	public override void Main() {
	}
}
