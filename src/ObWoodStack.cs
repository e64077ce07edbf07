/*
 * Moves the stack in fixed steps on collision: ammunition lowers it by _DeltaHeight and spawns
 * destruction particles at the contact point, while a log raises it. mHeight tracks the net offset
 * from the starting position and starts at zero.
 */
using UnityEngine;

/// <summary>
/// Компонента обеспечивает ищменение высоты стека при попадании в него сосновой шишки и обратно.
/// </summary>
public class ObWoodStack : MonoBehaviour 
{
	// <summary> высота изменения </summary>
	public float _DeltaHeight;

	/// <summary> максимальная высота стека </summary>
	public float _MaxHeight = 3.0f;
	
	/// <summary> партикулы </summary>
	public GameObject _DestroyParticles;
	
	/// <summary> сдвиг партиклов </summary>
	public Vector3 _ParticleOffset;
	
	/// <summary> приоритет отрисовки </summary>
	public int _DestroyParticlePriority = 0;

	// Кэшированный Transform
	Transform mTransform;
	
	/// <summary>
	/// Текущая высота
	/// </summary>
	float mHeight;


	/// <summary> Инициализируем компоненту </summary>
	void Start() 
	{
		mTransform = transform;	
	}

	/// <summary>
	/// вызывается при соприкосновении объектов
	/// </summary>
	/// <param name="collision">Collision.</param>
	void OnCollisionEnter(Collision collision) 
	{
		BeaverAmmunition ammunition = collision.gameObject.GetComponent<BeaverAmmunition>();

		if (ammunition != null) 
		{
			// Translate moves in the object's local space, and lowering is not limited, so mHeight
			// can go negative.
			mTransform.Translate(0, -_DeltaHeight, 0);
			mHeight -= _DeltaHeight;
			InstantiateParticles(_DestroyParticles, collision.contacts[0].point + _ParticleOffset);
		}
		else 
		{
			ObWoodLog wood_log = collision.gameObject.GetComponent<ObWoodLog>();
			// The limit is checked before the step, so the height can pass it: with _DeltaHeight 2
			// and _MaxHeight 3, heights go 0, 2, 4.
			if (wood_log != null && mHeight < _MaxHeight) 
			{
				mTransform.Translate(0, _DeltaHeight, 0);
				mHeight += _DeltaHeight;
			}
		}
	}
	
	/// <summary>
	/// Создание партикл
	/// </summary>
	/// <param name="particles">Particles.</param>
	/// <param name="pos">Position.</param>
	void InstantiateParticles(GameObject particles, Vector3 pos)
	{
		// With no prefab assigned, the hit still moves the stack but shows no particles.
		if (particles != null) {
			PrParticleManager.pInstance.CreateParticle(particles, _DestroyParticlePriority, pos);
		}
	}
}
