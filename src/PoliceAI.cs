/*
 * Runs one police officer. The officer walks on a CharacterController toward AttackPoint, with
 * gravity applied. Once it is within 0.5 units it switches to attack mode for good and faces the
 * object found by tagname. In attack mode it fires muzzle flashes on a timer kept in curTime, and
 * it reloads when Bullets runs out; AttackPolice signals the reload through the Reload flag, which
 * Update reads. Nothing moves or fires while SpawnerManager reports the level cleared, the game
 * paused or game over.
 */
using UnityEngine;

public class PoliceAI : MonoBehaviour 
{
	public Transform root;
	/// <summary>
	/// Holds the result of the last character.Move, so IsGrounded reports contact from the previous
	/// frame's move.
	/// </summary>
	CollisionFlags collisionFlags; 
	public Transform AttackPoint;
	public float moveSpeed;
	public AnimationClip walkAnim;
	public AnimationClip RunAnim;
	public AnimationClip AttackAnim;
	public AnimationClip DieAnim;
	public AnimationClip ReloadAnim;
	GameObject[] targets;
	Transform target;
	float verticalSpeed ;
	CharacterController character;
	public float dampingLook = 6.0f;
	bool attack=false;
	bool Reload;
	RaycastHit hit;
	public Transform PosGo;
	/// <summary>
	/// Zero means no shot interval is running; AttackPolice stamps it with Time.time and sets it
	/// back to zero after each interval ends.
	/// </summary>
	float curTime;
	public int Bullets=10;
	public float timeBetweenFireShots = 1.3f;
	public GameObject muzleFlash;
	public string tagname=string.Empty;

	// Use this for initialization
	void Start () 
	{
		root.animation[ReloadAnim.name].speed=0.5f;
		// An object tagged tagname must exist at Start, because .transform is read straight from
		// the lookup result.
		target=GameObject.FindGameObjectWithTag(tagname).transform;
		character=GetComponent<CharacterController>();
		transform.LookAt(AttackPoint);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(SpawnerManager.LEVEL_CLEARED || SpawnerManager.GAME_PAUSED || SpawnerManager.GAMEOVER)
		{
			return;
		}
		if(!attack)
		{
			patrol();
		}
		else
		{
			transform.LookAt(target);
			// While the reload clip is still playing, control goes to the else branch, so firing
			// resumes only after the clip ends.
			if(!Reload && !root.animation.IsPlaying(ReloadAnim.name))
			{
				root.animation.Play(AttackAnim.name);
				AttackPolice(50.0f);
			}
			else
			{	
				root.animation[ReloadAnim.name].speed=0.7f;
				root.animation.Play(ReloadAnim.name,PlayMode.StopSameLayer);
				// Refills to 20 no matter what the inspector value of Bullets was.
				Bullets=20;
				Reload=false;
			}
		}
	}


	
	bool IsGrounded()
	{
		return (collisionFlags & CollisionFlags.CollidedBelow) != 0;
	}

	void patrol()
	{
		if (IsGrounded())
		{
			verticalSpeed = 0.0f;
		}
		else
		{
			// Fall speed grows by 20 units per second each second; after 0.5 s in the air
			// verticalSpeed is -10.
			verticalSpeed -= 20.0f * Time.deltaTime;
		}
		
		// The goal keeps the officer's own height, so the 0.5 arrival distance ignores any height
		// difference; this local hides the field, hence this.target below.
		Vector3 target=new Vector3(AttackPoint.position.x,transform.position.y,AttackPoint.position.z);
		Vector3 delta=target-transform.position;
		if(delta.magnitude<0.5f)
		{
			attack=true;
			transform.LookAt(this.target);
			root.animation.Play(AttackAnim.name);
		}
		else
		{
			root.animation.Play(RunAnim.name);
			Quaternion rotation =Quaternion.LookRotation(target-transform.position);
			transform.rotation=Quaternion.Slerp(transform.rotation,rotation,Time.deltaTime*dampingLook);
			collisionFlags = character.Move((delta.normalized * moveSpeed + new Vector3(0,verticalSpeed,0)) * Time.deltaTime);
		}
	}

	void AttackPolice(float range)
	{
		if(!audio.isPlaying)
		{
			audio.Play();
		}
		if (curTime == 0)
		{	
			curTime = Time.time;
		} 
		
		// With 1.3 s spacing, a first call at t=10 stamps 10 and a shot fires on the first frame
		// at t>=11.3. The reset to 0 then starts a new interval on the next call.
		if ((Time.time - curTime >= this.timeBetweenFireShots))
		{  
			
			curTime =0;
			// With 20 bullets, 20 shots flash and decrement the count and the 21st only flags a
			// reload.
			if(Bullets > 0)
			{
				GameObject clone1 = Instantiate(muzleFlash,PosGo.transform.position,PosGo.transform.rotation) as GameObject;
				Destroy(clone1,.1f);
				Bullets--;
			}
			else 
			{
				Reload=true;
			}
		}
	}
	
}
