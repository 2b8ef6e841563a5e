/*
 * Each frame, runs a day-night cycle from elapsed time: it derives a fractional day count in time,
 * rotates a sun direction from it, and turns that into a clamped light level, an ambient sun
 * color, and a fog color and density. The block at the player's position chooses liquid-specific
 * fog, and depth below the terrain tints the sky. The results go to RenderSettings, the sky
 * material and every ground material. A morning message is sent to the Player-tagged object when
 * the hour crosses 5, and the night effect toggles by hour and altitude. Start must run before
 * Update because it precomputes the rates.
 */
using UnityEngine;
using Blocksters;

public class DayTimeManager : MonoBehaviour
{
	
	const float SECOND = 1.0f;
	const float MINUTE = 60.0f;
	const float HOUR = 3600.0f;
	const float DAY = 3600.0f * 24.0f;

	/// <summary>
	/// Fraction of a day added to the clock; 0.25 gives timeInHours 6 at start.
	/// </summary>
	public float dayStart = 0.25f;
	public float dayCycleInMinutes = 12.0f;
	public float sunNightHeight = -0.1f;
	public float sunDayHeight = 0.1f;
	public float minlight = 0.4f;
	public float maxlight = 1.0f;
	public float dark = 0.3f;
	public float inLiquidOfsetY = 0.5f;
	public float mudFogDensity = 0.4f;
	public float waterFogDensity = 0.1f;
	public float lavaFogDensity = 0.4f;
	public float acidFogDensity = 0.4f;
	public float fogDensity = 0.2f;
	public Material skyMaterial;
	public TerrainLoader worldLoader;
	public WeatherController weather;
	public float time = 0;
	public bool  isDay;
	public Transform player;
	public GameObject nightEffect;
	
	[System.Serializable]
	public class SunColors{
		public Color NightAmbientLight;
		public Color DuskAmbientLight;
		public Color MorningAmbientLight;
		public Color MiddayAmbientLight;
	}
	
	public SunColors sunColors = new SunColors();
	
	public Color fogColor;
	public Color underMudFogColor;
	public Color underWaterFogColor;
	public Color underLavaFogColor;
	public Color underAcidFogColor;
	public Color depthHueColor;
	Color realFog;
	Color realSun;
	public Material[] groundMaterials;
	
	float dayCycleFreq;
	float sunhAdj;
	float dateAdj;
	
	/// <summary>
	/// Terrain height at the floored player x and z, or 0 with no loader.
	/// </summary>
	public float AproximateHeight ()
	{
		if (worldLoader == null)
			return 0;
		
		var gen = worldLoader.generator;
		var x = Mathf.FloorToInt(player.position.x);
		var z = Mathf.FloorToInt(player.position.z);
	
		return gen.GetTerrainHeight(x, z);
	
	}
	
	/// <summary>
	/// Height above the terrain; negative when the player is below its surface.
	/// </summary>
	public float PlayerAltitude (){;
		return player.position.y - AproximateHeight();
	}
	
	public float PlayerUnderwaterAltitude (){;
		return player.position.y;
	}
	
	void Start ()
	{
		// With 12 minutes, 720 seconds make one day, so time grows by about 0.00139 per second.
		dayCycleFreq = 1.0f / (dayCycleInMinutes * MINUTE);
		// With the defaults, 1 / (0.1 - -0.1) = 5, so a sun height band 0.2 wide maps onto 0..1.
		sunhAdj = 1.0f / (sunDayHeight - sunNightHeight);
		// Storing the start time makes the cycle begin exactly at dayStart.
		dateAdj = Time.time;
	}

	void Update ()
	{
		var isUnderWater = false;
		var isUnderLava = false;
		bool isUnderMud = false;
		bool isUnderAcid = false;
		
		
		if (worldLoader != null && player != null){
			var footBlock = worldLoader.world[
				Mathf.FloorToInt(player.position.x), 
				Mathf.FloorToInt(player.position.y + inLiquidOfsetY),// porpucus for floor problems
				Mathf.FloorToInt(player.position.z)
			];
			
			isUnderWater = footBlock.type == Blocksters.Terrain.chunk.BlockTypes.Water;
			isUnderLava = footBlock.type == Blocksters.Terrain.chunk.BlockTypes.Lava;
			isUnderMud = footBlock.type == Blocksters.Terrain.chunk.BlockTypes.Swamp; 
			isUnderAcid = footBlock.type == Blocksters.Terrain.chunk.BlockTypes.Acid;
	
		}
		
		var prevTime = time;
		// In FREE mode the clock is frozen at dayStart.
		if (TerrainLoader.Mode == Blocksters.Terrain.chunk.WorldMode.FREE){
			time = dayStart;
		}	 else {
			time = (Time.time - dateAdj) * dayCycleFreq + dayStart;
		}
		
		var rot = Quaternion.Euler(time * 360, 0, 0);
		var dirToSun = rot * Vector3.up;
		
		// At time 0.25 the sun vector is horizontal, giving (0 + 0.1) * 5 = 0.5; at time 0.5 it
		// gives 5.5, which clamps to 1.
		var sunh = (-dirToSun.y - sunNightHeight) * sunhAdj;
		sunh = Mathf.Clamp01(sunh);
		var lightBoost = Mathf.Lerp(minlight, maxlight, sunh);
		// Humidity dims the light by 0.3 per unit, but never below dark; sunh 1 with humidity 1
		// gives 0.7.
		lightBoost -= weather.humidity * 0.3f;
		lightBoost = Mathf.Max(lightBoost, dark);
		
		var adjLight = new Color(lightBoost, lightBoost, lightBoost, 1.0f);

		// Altitude -25 gives 0.5; 30 or more below the terrain gives 0, and 20 below or higher
		// gives 1.
		var inAtmoHeight = Mathf.Clamp01((this.PlayerAltitude() + 30.0f) * 0.1f);
		var inWaterHeight = Mathf.Clamp01((this.PlayerUnderwaterAltitude() + 30.0f) * 0.1f);
		
		// timeOfDay runs 0..10 per day in five bands of 2 that blend the sun colors; at an exact
		// band edge no branch runs and realSun keeps last frame's value.
		if (timeOfDay > 0 && timeOfDay < 2){
					
			realSun = adjLight * Color.Lerp(sunColors.NightAmbientLight, sunColors.MorningAmbientLight, timeOfDay/2);
		
		}else if (timeOfDay > 2 && timeOfDay < 4){
			
			// timeOfDay 3 gives 3/2 - 1 = 0.5, halfway from morning to midday.
			realSun = adjLight * Color.Lerp(sunColors.MorningAmbientLight, sunColors.MiddayAmbientLight, timeOfDay/2 - 1);
			
		}else if (timeOfDay > 4 && timeOfDay < 6){
			
			realSun = adjLight * Color.Lerp(sunColors.MiddayAmbientLight, sunColors.MiddayAmbientLight, timeOfDay/2 - 2);
			
		}else if (timeOfDay > 6 && timeOfDay < 8){
			
	    	realSun = adjLight * Color.Lerp(sunColors.MiddayAmbientLight, sunColors.DuskAmbientLight, timeOfDay/2 - 3);
	    	
		}else if (timeOfDay > 8 && timeOfDay < 10 ){
			
			realSun = adjLight * Color.Lerp (sunColors.DuskAmbientLight, sunColors.NightAmbientLight, timeOfDay/2 - 4);
			
		}
		
		if (!isUnderWater && !isUnderLava && !isUnderMud && !isUnderAcid) {
			realFog = realSun * fogColor * new Color(inAtmoHeight, inAtmoHeight, inAtmoHeight, 1.0f);			
			
		} else{
			
			if (isUnderMud){ 
				realFog = adjLight * underMudFogColor; 
			
			} else if (isUnderWater){ 
			
				realFog = adjLight * underWaterFogColor; 
				
			} else if (isUnderLava){ 
				realFog = adjLight * underLavaFogColor; 
				
			} else if (isUnderAcid){ 
				
				realFog = adjLight * underAcidFogColor; 
			}
			
		}
		
		// Liquid fog adds its own density to the base fogDensity.
		if (isUnderLava) { RenderSettings.fogDensity = lavaFogDensity + fogDensity; }
	 	else if (isUnderMud) { RenderSettings.fogDensity = mudFogDensity + fogDensity; }
	 	else if (isUnderWater) { RenderSettings.fogDensity = waterFogDensity + fogDensity; }
	 	else if (isUnderAcid) { RenderSettings.fogDensity = acidFogDensity + fogDensity; }
		else { RenderSettings.fogDensity = fogDensity; }
		
		RenderSettings.fogColor = realFog;
	
		
		
		if (skyMaterial != null) {
			skyMaterial.SetVector("_SunDir", dirToSun);

			var lod1 = new Color(0.0f, 0.0f, 0.0f, sunh);
			skyMaterial.SetColor("_LOD1Color", lod1);
			
			skyMaterial.SetColor("_FogColor", realFog);
			
			// Inverted so that 1 means deep below the surface and 0 means near or above it.
			inAtmoHeight = Mathf.Lerp(1.0f, 0.0f, inAtmoHeight);
			inWaterHeight = Mathf.Lerp(1.0f, 0.0f, inWaterHeight);
			
			depthHueColor.a = inAtmoHeight;			
			skyMaterial.SetColor("_DepthHue", depthHueColor);
			// Color is a struct, so this alpha affects only the _WaterHue value, not the fog color
			// already set.
			realFog.a = inWaterHeight;
			skyMaterial.SetColor("_WaterHue", realFog);
			
			var dir = GetDir();
			skyMaterial.SetTextureOffset("_CloudTex", dir);
		}

		if (groundMaterials != null) {
			foreach (var m in groundMaterials) {
				m.SetColor("_SunLight", realSun);
			}
		}
		 
		// Uses the local prevTime (time at frame start), not the field of the same name, so the
		// sounds fire only on the frame the hour crosses 5.
		var fractime = (prevTime - Mathf.FloorToInt(prevTime)) * 24;
		if (fractime < 5.0f && timeInHours >= 5.0f) {
			var p = GameObject.FindWithTag("Player");
			if (p != null) {
				p.SendMessage("MorningSounds", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		var altitude = PlayerAltitude();
		// The night effect is active exactly when showAnyway is false and is only toggled when its
		// state differs.
		var showAnyway = timeInHours >= 4.0f && timeInHours < 22.0f && altitude > -20.0f && altitude < 40.0f;
		if (nightEffect != null && (nightEffect.active == showAnyway)) {
			nightEffect.SetActiveRecursively(!showAnyway);
		}
	}


	public int daysPassed {
		get { return Mathf.FloorToInt(time); }
	}

	public float timeInHours {
		// time 1.75 gives 0.75 * 24 = 18 hours.
		get { return (time - Mathf.FloorToInt(time)) * 24; }
	}
	
	public float timeOfDay {
		// time 1.75 gives 7.5, in the dusk band.
		get { return (time - Mathf.FloorToInt(time)) * 10; }
	}

	/// <summary>
	/// The parameter is a fraction of a day; 0.5 moves the clock forward 12 hours.
	/// </summary>
	public void Sleep (float time)
	{
		dayStart += time;
	}
	
	public float scrollSpeed = 0.01f;
	/// <summary>
	/// 1/60, so a new cloud direction target is picked every 60 seconds.
	/// </summary>
	public float timeFreq = 0.016666668f;

	Vector2 prevValue = Vector2.zero;
	Vector2 nextValue = Vector2.zero;
	/// <summary>
	/// The negative start forces a first random target on the first call.
	/// </summary>
	float prevTime = -100000.0f;

	/// <summary>
	/// Picks random points in the unit circle once per period and smooth-steps between the last
	/// two, scaled by scrollSpeed.
	/// </summary>
	Vector2 GetDir ()
	{
		var t = Time.time;
		var iCur = (int)(t * timeFreq);
		var iPrev = (int)(prevTime * timeFreq);
		if (prevTime < 0.0f) {
			nextValue = UnityEngine.Random.insideUnitCircle;
		}
		if (iCur != iPrev) {
			prevValue = nextValue;
			nextValue = UnityEngine.Random.insideUnitCircle;
		}
		prevTime = t;
		// Fraction 0..1 through the current period drives the blend.
		var fraction = t * timeFreq - iCur;
		return new Vector2(Mathf.SmoothStep(prevValue.x, nextValue.x, fraction), Mathf.SmoothStep(prevValue.y, nextValue.y, fraction)) * scrollSpeed;
	}	
}
