/*
 * Spawns enemy and police prefabs at fixed points for the wave in SpawnerManager.WAVE. Each live
 * instance is kept in its own field, and a slot is refilled only after its object is destroyed.
 * Shared static counters drive the flow. While ENEMIES_GENERATED is below ENEMIES_TO_BEKILLED,
 * Update tops up one enemy per frame. When ENEMIES_KILLED equals ENEMIES_TO_BEKILLED, it marks the
 * level cleared, sets timeScale to zero and removes the police. GENERATE_FIRST asks for a fresh
 * initial spawn.
 */
using UnityEngine;

public class Spawner1 : MonoBehaviour 
{
	public GameObject Police1,Police2,Police3,Police4,Police5,Police6;
	public Transform PPoint1, PPoint2,PPoint3, PPoint4, PPoint5, PPoint6;
	public Transform instPoint1,instPoint2,instPoint3,instPoint4,instPoint6,instPoint7,instPoint8,instPoint9,instPoint10;
	public GameObject Enemy1,Enemy2,Enemy3,Enemy4,Enemy6,Enemy7,Enemy8,Enemy9,Enemy10;
	/// <summary>
	/// After Destroy, Unity's overloaded == null is true for these fields, which is how
	/// GenerateEnemies finds a free slot.
	/// </summary>
	GameObject enemy1,enemy2,enemy3,enemy4,enemy6,enemy7,enemy8,enemy9,enemy10;
	GameObject pol1,pol2,pol3,pol4,pol5,pol6;
	
	void Start ()
	{
		GenerateEnemyOnStart(SpawnerManager.WAVE);
	}
	void Update ()
	{
		
		// Top-up is skipped in a frame that has GENERATE_FIRST set, so the initial spawn below
		// runs first and top-up can start the next frame.
		if((SpawnerManager.ENEMIES_GENERATED<SpawnerManager.ENEMIES_TO_BEKILLED)&& !SpawnerManager.GENERATE_FIRST)
		{
			GenerateEnemies(SpawnerManager.WAVE);
		}
		// Setting timeScale to zero does not stop Update, so this block runs every frame while the
		// counts are equal. The null checks in DestroyPolice skip officers destroyed in an earlier
		// frame.
		if((SpawnerManager.ENEMIES_KILLED ==SpawnerManager.ENEMIES_TO_BEKILLED))
		{
			SpawnerManager.LEVEL_CLEARED=true;
			Time.timeScale=0;
			DestroyPolice();
		}
		if(SpawnerManager.GENERATE_FIRST)
		{
			GenerateEnemyOnStart(SpawnerManager.WAVE);
			SpawnerManager.GENERATE_FIRST=false;
		}
	}

	/// <summary>
	/// Each call spawns at most one enemy, into the first empty slot in a fixed order for the wave.
	/// For wave 2 with enemy7 alive and enemy2 destroyed, it respawns enemy2 at instPoint2 and adds
	/// one to ENEMIES_GENERATED. When every slot is alive, nothing spawns and the count stays, so
	/// Update tries again next frame. Wave 1 has no branch here.
	/// </summary>
	public void GenerateEnemies(int wave)
	{
		if(wave==2)
		{
			if(enemy7==null)
			{
				enemy7=Instantiate(Enemy7,instPoint7.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy2==null)
			{
				enemy2 = Instantiate(Enemy2,instPoint2.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy6==null)
			{
				enemy6 = Instantiate(Enemy6,instPoint6.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
		}
		else if(wave ==3)
		{
			if(enemy3==null)
			{
				enemy3=Instantiate(Enemy3,instPoint3.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy10==null)
			{
				enemy10 = Instantiate(Enemy10,instPoint10.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy8==null)
			{
				enemy8 = Instantiate(Enemy8,instPoint8.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy9==null)
			{
				enemy9 = Instantiate(Enemy9,instPoint9.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
		}
		else if(wave ==4)
		{
			if(enemy3==null)
			{
				enemy3=Instantiate(Enemy3,instPoint3.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy1==null)
			{
				enemy1 = Instantiate(Enemy1,instPoint1.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy7==null)
			{
				enemy7 = Instantiate(Enemy7,instPoint7.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy2==null)
			{
				enemy2 = Instantiate(Enemy2,instPoint2.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy8==null)
			{
				enemy8 = Instantiate(Enemy8,instPoint8.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
		}
		else if(wave>4)
		{
			if(enemy1==null)
			{
				enemy1=Instantiate(Enemy1,instPoint1.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy2==null)
			{
				enemy2 = Instantiate(Enemy2,instPoint2.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy3==null)
			{
				enemy3 = Instantiate(Enemy3,instPoint3.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy7==null)
			{
				enemy7 = Instantiate(Enemy7,instPoint7.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy9==null)
			{
				enemy9 = Instantiate(Enemy9,instPoint9.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy8==null)
			{
				enemy8 = Instantiate(Enemy8,instPoint8.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
			else if(enemy6==null)
			{
				enemy6 = Instantiate(Enemy6,instPoint6.position,Quaternion.identity)as GameObject;
				SpawnerManager.ENEMIES_GENERATED++;
			}
		}
	}
	
	
	/// <summary>
	/// Spawns the full enemy set for the wave plus its officers. It then sets ENEMIES_GENERATED
	/// outright to the number spawned: 2, 3, 4, 5 or 7. Assigning a slot replaces its reference, so
	/// any instance it held is no longer tracked here. A wave below 1 spawns nothing and leaves the
	/// count as it was.
	/// </summary>
	public void GenerateEnemyOnStart(int wave)
	{
		if(wave==1)
		{
			enemy1=Instantiate(Enemy1,instPoint1.position,Quaternion.identity)as GameObject;
			enemy2=Instantiate(Enemy2,instPoint2.position,Quaternion.identity)as GameObject;
			GeneratePolice(wave);
			SpawnerManager.ENEMIES_GENERATED=2;
		}
		else if(wave==2)
		{
			enemy7=Instantiate(Enemy7,instPoint7.position,Quaternion.identity)as GameObject;
			enemy2=Instantiate(Enemy2,instPoint2.position,Quaternion.identity)as GameObject;
			enemy6=Instantiate(Enemy6,instPoint6.position,Quaternion.identity)as GameObject;
			GeneratePolice(wave);
			SpawnerManager.ENEMIES_GENERATED=3;
		}	
		else if(wave ==3)
		{
			enemy3=Instantiate(Enemy3,instPoint3.position,Quaternion.identity)as GameObject;
			enemy10=Instantiate(Enemy10,instPoint10.position,Quaternion.identity)as GameObject;
			enemy8=Instantiate(Enemy8,instPoint8.position,Quaternion.identity)as GameObject;
			enemy9=Instantiate(Enemy9,instPoint9.position,Quaternion.identity)as GameObject;
			GeneratePolice(wave);
			SpawnerManager.ENEMIES_GENERATED=4;
		}	
		else if(wave ==4)
		{
			enemy3=Instantiate(Enemy3,instPoint3.position,Quaternion.identity)as GameObject;
			enemy1=Instantiate(Enemy1,instPoint1.position,Quaternion.identity)as GameObject;
			enemy7=Instantiate(Enemy7,instPoint7.position,Quaternion.identity)as GameObject;
			enemy2=Instantiate(Enemy2,instPoint2.position,Quaternion.identity)as GameObject;
			enemy8=Instantiate(Enemy8,instPoint8.position,Quaternion.identity)as GameObject;
			GeneratePolice(wave);
			SpawnerManager.ENEMIES_GENERATED=5;
		}
		else if(wave >=5)
		{
			enemy3=Instantiate(Enemy3,instPoint3.position,Quaternion.identity)as GameObject;
			enemy1=Instantiate(Enemy1,instPoint1.position,Quaternion.identity)as GameObject;
			enemy7=Instantiate(Enemy7,instPoint7.position,Quaternion.identity)as GameObject;
			enemy2=Instantiate(Enemy2,instPoint2.position,Quaternion.identity)as GameObject;
			enemy8=Instantiate(Enemy8,instPoint8.position,Quaternion.identity)as GameObject;
			enemy9=Instantiate(Enemy9,instPoint9.position,Quaternion.identity)as GameObject;
			enemy6=Instantiate(Enemy6,instPoint6.position,Quaternion.identity)as GameObject;
			GeneratePolice(wave);
			SpawnerManager.ENEMIES_GENERATED=7;
		}
	}
	/// <summary>
	/// Only officers are removed; enemy instances are not touched here.
	/// </summary>
	void DestroyPolice()
	{
		if(pol1!=null)
		{
			Destroy(pol1);
		}
		if(pol2!=null)
		{
			Destroy(pol2);
		}
		if(pol3!=null)
		{
			Destroy(pol3);
		}	
		if(pol4!=null)
		{
			Destroy(pol4);
		}
		if(pol5!=null)
		{
			Destroy(pol5);
		}
		if(pol6!=null)
		{
			Destroy(pol6);
		}
	}
	/// <summary>
	/// Officers are tracked in up to six fields, and each call overwrites them.
	/// </summary>
	void GeneratePolice(int wave)
	{
		// The fields are slots, not prefab numbers: in wave 1, pol2 holds the Police3 instance
		// placed at PPoint3.
		if(wave==1)
		{
			pol1=Instantiate(Police1,PPoint1.position,Quaternion.identity)as GameObject;
			pol2=Instantiate(Police3,PPoint3.position,Quaternion.identity)as GameObject;
		}
		else if(wave==2)
		{
			pol1=Instantiate(Police1,PPoint1.position,Quaternion.identity)as GameObject;
			pol2=Instantiate(Police2,PPoint2.position,Quaternion.identity)as GameObject;
			pol3=Instantiate(Police3,PPoint3.position,Quaternion.identity)as GameObject;
		}
		else if(wave==3)
		{
			pol1=Instantiate(Police1,PPoint1.position,Quaternion.identity)as GameObject;
			pol4=Instantiate(Police4,PPoint4.position,Quaternion.identity)as GameObject;
			pol5=Instantiate(Police5,PPoint5.position,Quaternion.identity)as GameObject;
		}
		else if(wave==4)
		{
			pol1=Instantiate(Police1,PPoint1.position,Quaternion.identity)as GameObject;
			pol3=Instantiate(Police3,PPoint3.position,Quaternion.identity)as GameObject;
			pol4=Instantiate(Police4,PPoint4.position,Quaternion.identity)as GameObject;
			pol6=Instantiate(Police6,PPoint6.position,Quaternion.identity)as GameObject;
		}
		else if(wave>4)
		{
			pol1=Instantiate(Police1,PPoint1.position,Quaternion.identity)as GameObject;
			pol2=Instantiate(Police2,PPoint2.position,Quaternion.identity)as GameObject;
			pol3=Instantiate(Police3,PPoint3.position,Quaternion.identity)as GameObject;
			pol4=Instantiate(Police4,PPoint4.position,Quaternion.identity)as GameObject;
			pol5=Instantiate(Police5,PPoint5.position,Quaternion.identity)as GameObject;
			pol6=Instantiate(Police6,PPoint6.position,Quaternion.identity)as GameObject;
		}
	}
}
