using UnityEngine;

/// <summary>
/// This is a serializable holder for the near and far lightmap textures, so they can be kept on a
/// component and restored later.
/// </summary>
[System.Serializable]
public class LightmapSettingsDataStruct
{
	#region inspector properties

		public Texture2D lightmapNear;
		public Texture2D lightmapFar;
	
	#endregion
	
	#region constructor
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LightmapSettingsDataStruct"/> class.
		/// </summary>
		/// <param name="lightmapData">Lightmap data.</param>
		public LightmapSettingsDataStruct(LightmapData lightmapData)
		{
			lightmapNear = lightmapData.lightmapNear;
			lightmapFar = lightmapData.lightmapFar;
		}
	
	#endregion
		
	#region data handling
		
		/// <summary>
		/// Gets the lightmap data.
		/// </summary>
		/// <returns>The lightmap data.</returns>
		public virtual LightmapData GetLightmapData()
		{
			// Each call builds a new LightmapData. The textures themselves are shared by
			// reference, not duplicated.
			LightmapData returnValue	= new LightmapData();
			returnValue.lightmapNear	= lightmapNear;
			returnValue.lightmapFar		= lightmapFar;
			return returnValue;
		}
		
	#endregion 
}
