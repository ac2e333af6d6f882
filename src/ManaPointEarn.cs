using UnityEngine;

/// <summary>
/// A "+n" mana label that flies off in its direction, fades out and destroys itself.
/// </summary>
public class ManaPointEarn : MonoBehaviour
{
	public Vector2 direction;
	public float speed = 100f;			// pixels per second
	public float lifeTime = 1f;
	public Color color = new Color(200/255f, 241/255f, 255/255f, 1f);
	
	float _time = 0f;
	
	void Update()
	{
		_time += Time.deltaTime;
		
		Vector2 step = Vector2.zero;
		if(direction.magnitude > 0)
		{
			step = direction / direction.magnitude * speed * Time.deltaTime;
		}
		transform.position = new Vector3(transform.position.x + step.x, transform.position.y + step.y, transform.position.z);
		
		color.a = Mathf.Max(0f, 1f - _time / lifeTime);
		renderer.material.color = color;
		
		if(_time >= lifeTime)
		{
			Destroy(gameObject);
		}
	}
}
