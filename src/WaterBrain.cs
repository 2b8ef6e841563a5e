using UnityEngine;

/// <summary>
/// Scrolls two wave layers and cycles the caustic frames on the shared material every frame.
/// </summary>
public class WaterBrain : MonoBehaviour {
	public Material material;
	private Texture causticsTexture;
	public Texture[] caustics;
	public bool randomWaveDirection;
	public float framesPerSecond = 10f;
	private Vector2 prevValue = Vector2.zero, nextValue = Vector2.zero;
	private float prevTime = -100000;
	public float timeFreq = 1f/60f;
	public float waveSpeed = 3;

	void Update() {
		if(randomWaveDirection) {
			//подсчитывает правильное направление волн (похоже на работу GetFloat в Water.cs)
			Vector2 dir2 = GetDir();
			//Создаётся четырёхмерный вектор, чтобы привести вектор к единому виду с _WaveOffset (тоже вектор из четырёх)
			Vector4 dir4 = new Vector4(dir2.x,dir2.y,0,0);
			//Устанавливаю направление воды
			material.SetVector("_Speed",dir4);
		}
		//Получаю вектор направления волн
		//Для того, чтобы произведение на время не улетало в +-бесконечность, искал через остаток
		Vector4 vec = material.GetVector("_Speed");
		float waveScale = material.GetFloat("_WaveScale");
		// The second layer runs at 0.4 and 0.45 of the scale, so the two patterns drift apart.
		Vector4 scale4 = new Vector4(waveScale,waveScale,waveScale*0.4f,waveScale*0.45f);
		double t = Time.time/20.0;
		// IEEERemainder keeps each offset within [-0.5, 0.5]; for example 2.7 becomes -0.3.
		Vector4 waveOffset = new Vector4( (float)System.Math.IEEERemainder(vec.x*scale4.x * t, 1),
		                                 (float)System.Math.IEEERemainder(vec.y*scale4.y * t, 1),
		                                 (float)System.Math.IEEERemainder(vec.z*scale4.z * t, 1),
		                                 (float)System.Math.IEEERemainder(vec.w*scale4.w * t, 1));
		material.SetVector("_WaveOffset",waveOffset);
		material.SetVector("_WaveScale4",scale4);
		// World-space bounds; x and z give the horizontal size that is scaled into each wave
		// matrix.
		Vector3 waterSize = renderer.bounds.size;
		Vector3 matrixScale = new Vector3(waterSize.x*scale4.x,waterSize.z*scale4.y,1);
		Matrix4x4 scrollMatrix = 
			Matrix4x4.TRS(new Vector3(waveOffset.x,waveOffset.y,0),Quaternion.identity,matrixScale);
		material.SetMatrix("_WaveMatrix",scrollMatrix);
		
		matrixScale = new Vector3(waterSize.x*scale4.z,waterSize.z*scale4.w,1);
		scrollMatrix = Matrix4x4.TRS(new Vector3(waveOffset.z,waveOffset.w,0),Quaternion.identity,matrixScale);
		material.SetMatrix("_WaveMatrix2",scrollMatrix);

		// caustics must hold at least one texture, or the modulo divides by zero.
		int frame = (int)(Time.time * framesPerSecond) % caustics.Length;
		causticsTexture = caustics[frame];
		material.SetTexture("_Caustics", causticsTexture);
	}

	Vector2 GetDir() {
		//по сути берет временной интервал и получает значения нужные
		float t = Time.time;
		int	i,j;

		i = (int)(t*timeFreq);
		j = (int)(prevTime*timeFreq);
		// The first call picks a random start; the far-negative prevTime also forces the change
		// branch, so prevValue is random too.
		if(prevTime<0) nextValue = Random.insideUnitCircle;
		if(i!=j) {
			prevValue = nextValue;
			//Меняю вектор направления
			nextValue = Random.insideUnitCircle;
		}
		prevTime = t;
		float r = t*timeFreq - i;
		//Здесь используется сглаженная интерполяция для плавного переключения результатов
		return new Vector2(Mathf.SmoothStep(prevValue.x,nextValue.x,r), 
		                   Mathf.SmoothStep(prevValue.y,nextValue.y,r))*waveSpeed;

	}
}
