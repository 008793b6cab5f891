/*
 * Drives one hostage sprite on a train car: it hops in place until the hero comes near, then leaps
 * toward the hero and is either caught or falls away. The float jump acts as a state machine
 * advanced in LateUpdate. At 0 she hops; between 0 and 1 she waits to leap; from 1 to 1.5 she
 * flies in a rising arc; from 1.5 to 2 the flight slows so the hero can catch her; from 2 to 3 she
 * fades out and is destroyed. Each phase picks an atlas frame, and set_frame turns that frame into
 * a texture offset on child 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class mt05_hostage : MonoBehaviour 
{	
	/// <summary>
	/// Selects the atlas row; each woman type owns five frames, women_type*5+1 to women_type*5+5.
	/// </summary>
	int women_type;
	private int uvAnimationTileX = 5; //Здесь размер - это твое количество рядов и колонок текстуры
	private int uvAnimationTileY = 4;
	
	/// <summary>
	/// One-based atlas frame index, read by set_frame.
	/// </summary>
	private float frame = 1; 
	
	/// <summary>
	/// Start and target of the leap; jump_to keeps being eased toward the hero while she is in the
	/// air.
	/// </summary>
	internal Vector3 jump_from = new Vector3();
	internal Vector3 jump_to = new Vector3();
	
	internal float jump = 0;
	/// <summary>
	/// Random offset so hostages on the same car don't hop in step.
	/// </summary>
	float hop_phase;
	float heading;
	mt05_train tr05;
	
	
	void Start()
	{
		tr05 = _S.LVLS.current_mission.GetComponent<mt05_train>();
		
		// Random mirror on x so the sprite faces left or right; the 1.2 keeps the enlarged size.
		if(UnityEngine.Random.Range(0, 2) == 0) transform.GetChild(0).localScale = new Vector3(-1, 1.2f, 1.2f);
		else transform.GetChild(0).localScale = new Vector3(1, 1.2f, 1.2f);
		
		women_type = UnityEngine.Random.Range(0, 3);
		
		hop_phase = Random.Range(0f, 10f);
		// Local jitter of up to half a unit, matching the ±0.5 clamp applied while hopping.
		transform.position += new Vector3(Random.Range(-0.5f, 0.5f), 0, Random.Range(-0.5f, 0.5f));
	}
	
	
	
	void LateUpdate()
	{
		// Billboard that turns only around y to follow the camera.
		transform.eulerAngles = new Vector3(0, _S.cam_root.transform.eulerAngles.y, 0);
		
		if(jump == 0 & _S.PL.Hero )
		{
			// Hopping starts once the hero is less than 10 units behind her on x.
			if(_S.PL.Hero.transform.position.x > transform.position.x - 10)
			{
				
				// The positive half of the sine is the airborne part of a hop: the sprite moves
				// then and stands still on the negative half.
				if(Mathf.Sin(Time.time * 10 + hop_phase) > 0 )
				{
					// Facing is re-rolled only on the first airborne frame after a landing, so one
					// hop never flips back and forth.
					if(frame == women_type * 5 + 1)
					{
						if(UnityEngine.Random.Range(0, 2) == 0) transform.GetChild(0).localScale = new Vector3(-1, 1.2f, 1.2f);
						else transform.GetChild(0).localScale = new Vector3(1, 1.2f, 1.2f);
					}
					frame = women_type * 5 + 2;
					
					transform.localPosition += new Vector3(Mathf.Sin(heading * Mathf.Deg2Rad), 0, Mathf.Cos(heading * Mathf.Deg2Rad)) * Time.deltaTime * 1.5f;
					
					transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, -0.5f, 0.5f), transform.localPosition.y, Mathf.Clamp(transform.localPosition.z, -0.5f, 0.5f));
				}
				else 
				{
					frame = women_type * 5 + 1;
					
					// A new heading is picked on every grounded frame; the last one before takeoff
					// steers the next hop.
					heading = Random.Range(0, 360);
				}
				
				
				// Negative sine values clamp to zero, so height rests at 1.6 on the ground and
				// peaks at 1.95.
				transform.localPosition = new Vector3(transform.localPosition.x, 1.6f + Mathf.Clamp(Mathf.Sin(Time.time * 10 + hop_phase) * 0.35f, 0, 1), transform.localPosition.z);
			}
			else
			{
				frame = women_type * 5 + 1;
				transform.localPosition = new Vector3(transform.localPosition.x, 1.6f, transform.localPosition.z);
			}
			
			// Arms the leap when the hero is within 3 units of the car on x and rides this same
			// car, the grandparent transform.
			if(_S.PL.Hero.transform.position.x > transform.parent.position.x - 3 & tr05.cur_train_prt && tr05.cur_train_prt.transform == transform.parent.parent) jump = 0.1f;
		}
		
		
		if(jump > 0 & _S.PL.Hero)
		{
			if(jump < 1)
			{
				if(_S.PL.Hero.transform.position.x > transform.parent.position.x - 0.75f & tr05.cur_train_prt && tr05.cur_train_prt.transform == transform.parent.parent)jump = 1;
				
				
				transform.localPosition = new Vector3(transform.localPosition.x, 1.75f, transform.localPosition.z);
				frame = women_type * 5 + 1;
				
				jump_from = transform.position;
				// Target is 11 units ahead of the hero. Its z mirrors her side, times 10 and
				// clamped to ±2, plus one of -1.5, 0 or 1.5. It is recomputed on each waiting
				// frame, so the value at launch wins.
				jump_to = new Vector3(_S.PL.Hero.transform.position.x + 11, 0.25f, -Mathf.Clamp(transform.position.z * 10f, -2f, 2f) + UnityEngine.Random.Range(-1,2) * 1.5f );
				
				if(jump >= 1)
				{
					_S.AU.play_rnd(_S.AU.FX.throwing);
					
					// One-time hint: the flag is saved so it never repeats, and the hint comes
					// with a moment of slow motion.
					if(!_S.PL.help.mt05_take_she)
					{
						_S.NUI.call_plane_girl_str("kiwi_mt10_take_them", NUI_menu._plane_girl_mode.online_midle, NUI_kiwi._Atype.shock);
						_S.PL.help.mt05_take_she = true;
						_S.SL.save_help();
						_S.NUI.slomo_timer = 1;
					}
				}
				
			}
			
			
			
			if(jump >= 1 & jump <1.5f)
			{
				jump += Time.deltaTime;
				// Vector3.Lerp clamps t, so jump-1 runs from 0 to 1 over the whole flight; the
				// added sine gives an arc that peaks 2 units up at jump 1.5.
				transform.position = Vector3.Lerp(jump_from, jump_to, jump - 1) + new Vector3(0, Mathf.Sin((jump - 1) * 180 * Mathf.Deg2Rad) * 2, 0);
				
				frame = women_type * 5 + 3;
			}
			
			if(jump >= 1.5f & jump <2)
			{
				// Speed factor falls from 1 at jump 1.5 to 0.2 at 1.7 and stays there, so the last
				// 0.3 of the flight takes 1.5 seconds.
				jump += Time.deltaTime * (1-Mathf.Clamp01((jump-1.5f) * 5f) * 0.8f);
				
				float catch_y = 0.4f;
				if(_S.LVLS.cur_zone_type == levels.zones_types.river) catch_y = 0;
				
				// The landing point drifts toward just ahead of the hero at catch height, which is
				// 0 in river zones, so she homes in on him.
				jump_to = Vector3.Lerp(jump_to, new Vector3(_S.PL.Hero.transform.position.x  + 1 + Mathf.Sin((jump - 1) * 180 * Mathf.Deg2Rad) * 5, catch_y, jump_to.z ), Time.deltaTime);
				transform.position = Vector3.Lerp(jump_from, jump_to, jump - 1) + new Vector3(0, Mathf.Sin((jump - 1) * 180 * Mathf.Deg2Rad) * 2, 0);
				
				frame = women_type * 5 + 4;
				
				if(jump >= 1.6f ) frame++;
				
				transform.GetChild(0).localEulerAngles = new Vector3(35, 90, Mathf.Sin((jump - 1.5f) * 700 * Mathf.Deg2Rad) * 15);
				
				// She counts as caught when within 1 unit of a point 0.35 above the hero.
				if((_S.PL.Hero.transform.position + new Vector3(0, 0.35f, 0) - transform.position).magnitude < 1)
				{
					List<string> messages = new List<string>();
					messages.Add("kiwi_mt05_take_girl");
					_S.NUI.call_plane_girl(messages, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.smile);
					
					quavevan.add_cur_score("saved_hostage");

					_S.PL.Hero_bike.god_culldown = 1;
					_S.PL.Hero_bike.culldown_color = Color.white;
					_S.PL.hero_get_woman = 1;
					
					_S.AU.take_princess();


					
					// Destroy takes effect at the end of the frame, so the update ends here.
					Destroy(gameObject);
					return;
				}
				
				// Miss branch: it runs only on the frame when jump crosses 2, because the band
				// above stops matching after that; her current position becomes the start of the
				// fall.
				if(jump >=2)
				{
					{
						_S.AU.play(_S.AU.FX.hero_crash);
						
						jump_from = transform.position;
						
						List<string> messages = new List<string>();
						messages.Add("kiwi_mt05_kill_girl");
						_S.NUI.call_plane_girl(messages, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.shock);
						
					}
				}
				
			}
			
			if(jump >=2 )
			{
				jump += Time.deltaTime;
				
				transform.GetChild(0).localEulerAngles = new Vector3(35, 90, (jump - 2) * 90);
				
				jump_to = Vector3.Lerp(jump_to, new Vector3(_S.PL.Hero.transform.position.x + 1 + Mathf.Sin((jump - 1) * 180 * Mathf.Deg2Rad) * 5, 0.3f, jump_to.z ), Time.deltaTime);
				// The fall moves one unit forward on x and arcs one unit high over a second; the
				// tint alpha below saws 7 times per second, so the sprite flickers until it is
				// destroyed at jump 3.
				transform.position = jump_from + new Vector3((jump - 2), Mathf.Sin((jump - 2) * 180 * Mathf.Deg2Rad), 0);
				
				((MeshRenderer)transform.GetChild(0).GetComponent(typeof(MeshRenderer))).material.SetColor("_TintColor",
					new Color(0.5f,0.5f,0.5f, Mathf.Repeat(jump * 7, 1)));
			}
			if(jump >= 3) Destroy(gameObject);
		}
		
		set_frame();
	}
	void set_frame()
	{
		// Здесь считаем координаты для смещения
		
		int cur_frame_in_tiles = (int)frame - 1;
		// Wraps the index into the 20 tiles of the 5 by 4 grid.
		cur_frame_in_tiles = cur_frame_in_tiles % (uvAnimationTileX * uvAnimationTileY);
		
		Vector2 size = new Vector2(1.0f / uvAnimationTileX,1.0f / uvAnimationTileY);
		
		
		var uIndex =  cur_frame_in_tiles % uvAnimationTileX;
		var vIndex = cur_frame_in_tiles / uvAnimationTileX;
		
		// Rows count from the top. Example: frame 13 (type 2, flying) gives index 12, column 2,
		// row 2, offset (0.4, 0.25).
		Vector2 offset = new Vector2(uIndex * size.x, 1.0f - (vIndex + 1) * size.y);
		
		
		
		// Присваиваем смещение и размер текущего кадра
		transform.GetChild(0).GetComponent<Renderer>().material.SetTextureOffset("_MainTex",offset);
        transform.GetChild(0).GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
	}
}
