/*
 * A pickup crate that idles until the hero comes within 15 units on x. It then drops from height 5
 * under a pooled parachute, lands at minY, may bob on water, and grants its bonus when the hero
 * touches it. Update handles every stage each frame: activation, descent and landing, floating, a
 * one-time help arrow, pickup detection, and a pull-toward-the-hero animation driven by take.
 * content_null makes the bonus apply once. The crate deactivates itself when take reaches zero or
 * when it is more than 15 units behind the camera.
 */
using UnityEngine;

public class air_box_2 : MonoBehaviour {

	internal bool active;
	/// <summary>
	/// Counts down from 0.6 to 0 during the pickup animation; the same value also speeds up the
	/// pull through the factor (0.7 - take).
	/// </summary>
	internal float take=0.6f;
	
	internal GameObject parasuit;
	
	public enum _content{life, xxl, miss_point, shop, weapon, shield, fireball, megabomb, shield_SUP}
	public _content content = _content.life;
	
	public Transform root;
	public GameObject root_cont, water;
	
	internal bool content_null;
	
	public Vector3 content_offset = new Vector3(0,0,0);
	
	/// <summary>
	/// Landing height, set on activation: -0.5 in river zones and 0 elsewhere.
	/// </summary>
	private float minY;
	
	/// <summary>
	/// Yaw rate in degrees per second during the descent, picked at random per crate in Start.
	/// </summary>
	internal float spin;
	
	void Start () {
		if (water)
			water.active = false;
	
		spin = Random.Range(-100,100f);
	}

	void Update () {
		if (transform.position.x+15 < _S.cam_root.transform.position.x)
			gameObject.active = false;
		
		if (active)
		{
			if (parasuit)
			{
				transform.position-= new Vector3(0,3.5f,0)*Time.deltaTime;
				root.localEulerAngles = new Vector3(270+Mathf.Sin(Time.time*5f)*5,0,0);
				
				transform.eulerAngles+=new Vector3(0,spin,0)*Time.deltaTime;

				// Once the crate passes below minY it snaps to minY, unparents the parachute and
				// drops the reference to it, and clears the sway. The water is shown only for the
				// river height of -0.5, because the -0.4 test separates it from 0.
				if (minY > transform.position.y)
				{
					transform.position = new Vector3(transform.position.x,minY,transform.position.z);
					parasuit.transform.parent = null;
					parasuit = null;
					root.localEulerAngles = new Vector3(270,0,0);
					if (water && minY < -0.4f)
					{
						water.active = true;
					}
				}
			}
			
			if (water && water.active)
			{
				// While the water object is shown, the crate eases toward a height of -0.75 that
				// swings by ±0.15, and rocks on two axes.
				transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -0.75f+Mathf.Sin(Time.time*3)*0.15f, transform.position.z),Time.deltaTime*5);
				root.localEulerAngles = new Vector3(270+Mathf.Sin(Time.time*5f)*5,Mathf.Cos(Time.time*2.5f)*5,0);
			}
		}
		else
		{
			if (_S.PL.Hero)
			if ( _S.PL.Hero.transform.position.x+15 > transform.position.x)
			{			
				// active is always false in this branch, so a plane shadow is added once per
				// activation.
				if (!active)
				{
					_S.POOL.add_plane_shadow(new Vector3(transform.position.x,0,transform.position.z), Random.Range(0,360));
				}
				active = true;
				transform.position = new Vector3(transform.position.x,5,transform.position.z);

				// Yaw becomes one of 45, 135, 225 or 315 degrees, because the int Random.Range
				// gives 0 to 3.
				transform.eulerAngles = new Vector3(0, Random.Range(0,4)*90+45,0);
				
				if (_S.LVLS.cur_zone_type == levels.zones_types.river)	{	minY = -0.5f;	}	else	{	minY = 0;	}
				
				parasuit = _S.POOL.get_parasuit();
				parasuit.transform.position = transform.position;
				parasuit.transform.parent = transform;
				
			}
		}
		
		// help.airbox is set as soon as the arrow is shown, so only one crate ever shows it. It
		// appears when the hero is within 8 units on x and not crashed.
		if ( _S.PL.Hero && (!_S.PL.help.airbox) )
		{
			if ( (_S.PL.Hero.transform.position.x+8 > transform.position.x) && (!_S.PL.Hero_bike.crashed()) )
			{
				_S.POOL.get_help_arrow(transform.position, new Vector3(0,0.5f,0), null);
				_S.PL.help.airbox = true;
			}
		}
		
		
		if (!content_null && _S.PL.Hero)
		if ((new Vector2(_S.PL.Hero.transform.position.x,_S.PL.Hero.transform.position.z) - new Vector2(transform.position.x,transform.position.z)).magnitude < 1.25f)
		{
			if (!_S.PL.Hero_bike.crashed())
			{
				realize_content();
				content_null = true;
			}
		}
		
		if (content_null & take>0 && _S.PL.Hero)
		{
			// At 3 per second, take goes from 0.6 to 0 in about 0.2 s. The lerp factor rises from
			// deltaTime*20*0.1 = deltaTime*2 to deltaTime*14.
			take = Mathf.Clamp01(take - Time.deltaTime * 3);
			root.position = Vector3.Lerp(root.position,_S.PL.Hero.transform.position+ new Vector3(0,0.5f,0), Time.deltaTime*20*(0.7f-take));
			float check_take = quavevan.Berp01(take);
			root.localScale = new Vector3(check_take,check_take,check_take);
			
			if (take <= 0)
			{
				// The shop opens only after the animation ends, just before the crate deactivates.
				if (content == _content.shop)
				{
					_S.NUI.open_shop();
				}
				
				gameObject.active = false;
			}
		}
	}
	
	/// <summary>
	/// Plays the pickup sound, then applies the bonus that matches content. Each check is a
	/// separate if, and most branches also add a localized score popup with the value 45.
	/// </summary>
	void realize_content()
	{
		_S.AU.play_speed(_S.AU.SPECIAL.take_airbox,1.5f);
		
		if (content == _content.megabomb)
		{
			_S.PL.upgrades.cur_megabomb = true;				
			_S.POOL.add_addscore(_S.LOC.find_string("score_megabomb"), 45);
		}
		
		if (content == _content.shield_SUP)
		{
			_S.POOL.add_short_boost(new Vector3(transform.position.x,0,transform.position.z),false);
		}
		
		if (content == _content.weapon)
		{
			_S.POOL.add_addscore(_S.LOC.find_string("score_gun"), 45);
			_S.PL.Hero_biker.enable_gun = true;
			_S.PL.Hero_biker.weapon.transform.localScale = new Vector3(2.5f,2.5f,2.5f);
		}
		if (content == _content.shield)
		{
			_S.POOL.add_addscore(_S.LOC.find_string("score_shield"), 45);
			_S.PL.Hero_shield_active = 10f;
		}
		if (content == _content.xxl)
		{
			_S.POOL.add_addscore(_S.LOC.find_string("score_xxl"), 45);
			_S.LVLS.xxl_head_timer = 15;
		}
		if (content == _content.fireball)
		{
			_S.POOL.add_addscore(_S.LOC.find_string("score_fireball"), 45);
			// The pooled fire_speedUP object is linked to the bike only when the bike has none
			// yet. Every pickup reactivates it and restarts cur_speed_UP from 0 with speed_UP 3.
			if (!_S.PL.Hero_bike.cur_speed_up_fire) 
			{
				_S.PL.Hero_bike.cur_speed_up_fire = _S.POOL.fire_speedUP.gameObject;
				_S.POOL.fire_speedUP.HB = _S.PL.Hero_bike;
			}
			
			_S.POOL.fire_speedUP.gameObject.active = true;
			_S.PL.Hero_bike.cur_speed_UP = 0;
			
			_S.PL.Hero_bike.speed_UP = 3f;
			_S.PL.Hero_bike.culldown_color = Color.white*3.01f;
		}
		if (content == _content.miss_point)
		{
			_S.POOL.add_miss_point(transform.position);
		}
		
		if (content == _content.life)
		{
			_S.POOL.add_addscore(_S.LOC.find_string("score_life"), 45);
			_S.POOL.add_life(transform.position);
		}
		
	}
}
