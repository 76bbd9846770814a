/*
 * Snapshots the project's layer names in the editor and keeps them in a serialized field. With
 * ExecuteInEditMode, Awake outside play mode stores them once, and in play mode an initialized
 * instance calls UseSettings instead.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class LayersData : MonoBehaviour
{	
	#region inspector properties
	
		public bool initialized;
		
		public string[] layers;
		
	#endregion
	
	#region built-in methods
	
		/// <summary>
		/// Awake this instance.
		/// </summary>
		public virtual void Awake()
		{
			if (Application.isPlaying)
			{
				if (initialized)
					UseSettings();
			}
			else
			{
				if (!initialized)
					StoreSettings();
			}
		}
		
	#endregion
	
	#region methods
		
		/// <summary>
		/// Uses the settings.
		/// </summary>
		public virtual void UseSettings()
		{}
		
		/// <summary>
		/// Stores the settings.
		/// </summary>
		public virtual void StoreSettings()
		{
			// Slots hold layers 8 to 31 at index layer minus 8, so layer 8 goes to layers[0] and
			// layer 31 to layers[23]; unnamed layers store an empty string.
			layers = new string[24];
			string layerName = null;
			
			for (int i=8; i<=31; i++)
			{
				layerName = LayerMask.LayerToName(i);
				if (layerName != null && layerName.Length > 0)
					layers[i-8] = layerName; 
				else layers[i-8] = string.Empty;
			}
			
			// Set last so later edit-mode Awakes keep this snapshot.
			initialized = true;
		}

		/// <summary>
		/// Main method.
		/// </summary>
		public virtual void Main()
		{}
		
	#endregion
}
