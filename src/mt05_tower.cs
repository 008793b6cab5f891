/*
 * Animates a bomb-throwing skeleton on a tower car and runs its throw cycle against the hero.
 * bomb_drop_phase counts down from 1. Crossing 0.75 spawns a bomb held above the skeleton,
 * crossing 0.15 launches it, and reaching 0 spends one of the cur_bomb charges. When the charges
 * run out, the phase jumps to 2.5 for a pause and a drop-place marker is set ahead of the hero.
 * When the hero rides another active tower car, this tower follows that tower's phase half a cycle
 * apart, so the two alternate.
 */
using UnityEngine;

public class mt05_tower : MonoBehaviour 
{
	public GameObject tower;
	public GameObject skelet;
	
    private int uvAnimationTileX = 6; //Здесь размер - это твое количество рядов и колонок текстуры
    private int uvAnimationTileY = 5;
	
	private float frame = 1; 
	
	/// <summary>
	/// Facing toward the hero in degrees; it selects one of eight view sectors.
	/// </summary>
	float ang;
	
	/// <summary>
	/// The bomb currently held above the skeleton, or null between throws.
	/// </summary>
	internal GameObject opponent_bomb;
	
	float sc = 1.3f;
	
	/// <summary>
	/// Countdown of the throw cycle; values above 1 form a rest period.
	/// </summary>
	internal float bomb_drop_phase = 1;
	
	public int max_bomb = 3;
	internal int cur_bomb = 3;
	
	void Start () 
	{
		cur_bomb = max_bomb;
	}
	
	void Update () 
	{
		if(tower.active)
		{
		
			GameObject other_tower = null;
			bool rider_not_on_tower = false;
			mt05_train tr05 = _S.LVLS.current_mission.GetComponent<mt05_train>();
			// Inspects the car the hero rides, but only when it is not this tower's own car.
			if(tr05 && tr05.cur_train_prt && tr05.cur_train_prt != transform.parent.gameObject )
			{
				
					GameObject content = tr05.cur_train_prt.GetComponent<mt05_base>().content;
					
					if(content.name.Replace("(Clone)", string.Empty) == "part_tower" && content.transform.GetChild(1).gameObject.active) other_tower = content;
					
					
					if(content.name.Replace("(Clone)", string.Empty) != "part_tower")  rider_not_on_tower = true;
			}
			
			
			skelet.transform.eulerAngles = new Vector3(0, _S.cam_root.transform.eulerAngles.y, 0);
			
			
			
			// Adding 22.5 centres each 45-degree sector on its direction, so i runs from 0 to 7.
			float view_angle = Mathf.Repeat(ang + 22.5f - _S.cam_root.transform.eulerAngles.y, 360);
			int i = (int)(view_angle / 45);
			skelet.transform.localScale = new Vector3(sc,sc,sc);
			
			// Sectors 5 to 7 reuse the frames of sectors 3 to 1, mirrored by a negative z scale,
			// so the sheet needs only five direction rows.
			if(i == 5)
			{
				skelet.transform.localScale = new Vector3(sc,sc,-sc);
				i = 3;
			}
			if(i == 6)
			{
				skelet.transform.localScale = new Vector3(sc,sc,-sc);
				i = 2;
			}
			if(i == 7)
			{
				skelet.transform.localScale = new Vector3(sc,sc,-sc);
				i = 1;
			}
			
			int k = 0;
			// Column 4 while the skeleton holds the bomb, column 5 at the throw, column 0
			// otherwise.
			if(bomb_drop_phase < 0.75f & bomb_drop_phase > 0.15f) k = 4;
			if(bomb_drop_phase < 0.15f ) k = 5;
			
			// Example: i of 1 and a phase of 0.5 give frame 11, tile index 10, column 4 of row 1.
			frame = 1 + i * 6 + k;
			
			set_frame();
			
			if(_S.PL.Hero )
			{
				// The skeleton turns toward the hero within 9 units on x, but the throw cycle
				// below runs only within 5.
				if(Mathf.Abs(_S.PL.Hero.transform.position.x - skelet.transform.position.x) < 9)
					ang = Mathf.Atan2(_S.PL.Hero.transform.position.x - skelet.transform.position.x, _S.PL.Hero.transform.position.z - skelet.transform.position.z) * Mathf.Rad2Deg - 90;
				
				if(Mathf.Abs(_S.PL.Hero.transform.position.x - skelet.transform.position.x) < 5)
				{
					float prev_phase = bomb_drop_phase;
					
					if(!rider_not_on_tower)
					{
						// Clamping at 0 lets the exact-zero test below be reached; at 0.5 per
						// second, one throw takes 2 seconds.
						if(!other_tower) bomb_drop_phase = Mathf.Clamp(bomb_drop_phase - Time.deltaTime * 0.5f, 0, 10);
						else
						{
							// Stays half a cycle out of step with the other tower.
							bomb_drop_phase = Mathf.Repeat(other_tower.GetComponent<mt05_tower>().bomb_drop_phase + 0.5f, 1);
							
							// Holds at 1 while the other tower rests, or while it is past
							// mid-throw on its last charge.
							if(other_tower.GetComponent<mt05_tower>().bomb_drop_phase > 1) bomb_drop_phase = 1;
							if(other_tower.GetComponent<mt05_tower>().bomb_drop_phase < 0.55f & other_tower.GetComponent<mt05_tower>().cur_bomb < 2) bomb_drop_phase = 1;
						}
					}
					
					
					// Testing for a downward crossing makes spawning and launching happen once per
					// cycle.
					if(bomb_drop_phase < 0.75f & prev_phase >= 0.75f)
					{
						
						
						if(opponent_bomb ) 
						{
							opponent_bomb.active = false;
							opponent_bomb = null;
						}
						bool use_pool = false;
						
						opponent_bomb = _S.POOL.add_bomb(skelet.transform.position, use_pool);
						
						opponent_bomb.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
					}
					
					if(opponent_bomb & bomb_drop_phase <= 0.15f & prev_phase > 0.15f)
					{
						bomb bb = opponent_bomb.GetComponent<bomb>();
						bb.BOMBtype = bomb._Btype.deployed;
						
						// Aims 6 to 7 units ahead of the hero on x.
						Vector3 way = quavevan.way_train_tower_bomb(_S.PL.Hero.transform.position.x + 5 + Random.Range(1, 2f));
						
						_S.AU.play_rnd(_S.AU.FX.throwing);
						
						bb.direct = way;
						bb.droped = true;
						bb.life = 2;
						bb.droped_from = opponent_bomb.transform.position;
						
						
						if(tr05)
							foreach(GameObject car in tr05.Train) bb.excludes.Add(car);
						
						opponent_bomb = null;
					}
					
					if(bomb_drop_phase == 0)
					{
						bomb_drop_phase = 1;
						cur_bomb--;
						
						if(cur_bomb < 1)
						{
							// From 2.5 the phase needs 3.5 seconds at 0.5 per second to reach the
							// 0.75 spawn threshold again.
							bomb_drop_phase = 2.5f;
							
							cur_bomb = max_bomb;
							float side = -90;
							if(_S.PL.Hero.transform.position.z > skelet.transform.position.z) side = 90;
							
							
							// Marker 12 units ahead of the hero, on his side of the skeleton, at z
							// of ±3.15.
							_S.POOL.add_bomb_drop_place(new Vector3(_S.PL.Hero.transform.position.x + 12, 0, side * 0.035f), side);
						}
					}
					
				}
			
				// Eases the held bomb toward a point above the skeleton, raised by half its scale.
				if(opponent_bomb)
				{
					opponent_bomb.transform.position = Vector3.Lerp(opponent_bomb.transform.position, 
					                                                  skelet.transform.position + new Vector3(0,1 + opponent_bomb.transform.localScale.x *0.5f,0), Time.deltaTime * 20);
					
					
					// Drops the held bomb and restarts the cycle once the hero stops riding the
					// bike.
					if(_S.PL.Hero_biker.biker_do != biker._biker_do.ride_bike)
					{
						opponent_bomb.active = false;
						opponent_bomb = null;
						
						bomb_drop_phase = 1;
					}
				}
			}
		}
		else
		{
			// An inactive tower releases any bomb it holds.
			if(opponent_bomb )
			{
				opponent_bomb.active = false;
				opponent_bomb = null;
			}
		}
	}
	
	void set_frame()
	{
		// Здесь считаем координаты для смещения
		
		int cur_frame_in_tiles = (int)frame - 1;
		// Wraps the index into the 30 tiles of the 6 by 5 sheet.
		cur_frame_in_tiles = cur_frame_in_tiles % (uvAnimationTileX * uvAnimationTileY);
		
		Vector2 size = new Vector2(1.0f / uvAnimationTileX,1.0f / uvAnimationTileY);
		
		
		var uIndex =  cur_frame_in_tiles % uvAnimationTileX;
		var vIndex = cur_frame_in_tiles / uvAnimationTileX;
		
		// Row 0 sits at the top of the texture.
		Vector2 offset = new Vector2(uIndex * size.x, 1.0f - (vIndex + 1) * size.y);
		
		
		
		// Присваиваем смещение и размер текущего кадра
		skelet.transform.GetChild(0).GetComponent<Renderer>().material.SetTextureOffset("_MainTex",offset);
        skelet.transform.GetChild(0).GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
	}
}
