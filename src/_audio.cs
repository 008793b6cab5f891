/*
 * Central sound player. Clips are grouped in nested serializable classes set in the inspector, and
 * one-shot effects play through pooled AudioSources from _S.POOL.GetAudioSource with a chosen
 * pitch and volume. Update runs a music playlist built in Start and fades it out on request, eases
 * a looping drift sound toward a target volume, and decays several cooldowns. LateUpdate applies
 * the drift volume and turns the bangs counted during a frame into one explosion sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class _audio : MonoBehaviour {

/// <summary>
/// global_volume only gates the play methods, and zero silences every effect; it is never
/// multiplied into a volume here.
/// </summary>
[Range (0,1)]
public float global_volume =  1;
/// <summary>
/// Copied onto the music source every frame while music plays.
/// </summary>
[Range (0,1)]
public float music_volume =  0.5f;


/// <summary>
/// Read in order by take_princess, wrapping at the end; each unit adds 0.1 to the pitch.
/// </summary>
public int[] princess_song;



[System.Serializable]
public class _BIKE
	{
	public AudioClip start;
	public AudioClip speed_up;
	public AudioClip speed_down;
	public AudioClip turn_moto;
	public AudioClip jump;
	public AudioClip landing;
	public AudioClip plane_takeoff;
	public AudioClip plane_landing;
	
	public AudioSource drift_loop;
	public AudioClip drift_ground;
	public AudioClip drift_water;
	public AudioClip drift_air;
	
	public AudioClip oil;
	}
	
[System.Serializable]
public class _GUI
	{
	public AudioClip GUI_btn;
	public AudioClip GUI_btn_select;
	
	public AudioClip open_new_crown;
	
	public AudioClip take_crown;
	public AudioClip crown_plus;
	public AudioClip progressor;
	}
	
[System.Serializable]
public class _WOF
	{
	public AudioClip start;
	public AudioClip click;
	public AudioClip hit_success;
	public AudioClip hit_null;
	}
	
[System.Serializable]
public class _KIWI
	{
	public AudioClip talk;
	
	public AudioClip show;
	}
	
[System.Serializable]
public class _MUSIC
	{
	public AudioSource musicSource;	
	public List <AudioClip> music_loop = new List <AudioClip>();
	public AudioClip[] all_music;
	
	/// <summary>
	/// Index into music_loop of the current track, advanced and wrapped by next_cur_music.
	/// </summary>
	public int current_music_loop;
	public bool play;
	/// <summary>
	/// play keeps the playlist running. culldown starts a fade-out and is cleared by Update once
	/// the volume reaches zero.
	/// </summary>
	public bool culldown;
	}

[System.Serializable]
public class _FX
	{
	public AudioClip bang;
	public AudioClip mega_bang;
	
	public AudioClip shot;
	public AudioClip lava_hole;
	public AudioClip throwing;
	public AudioClip hero_crash;
	public AudioClip plane_shot;
	public AudioClip water_splash;
	public AudioClip shot_missing;
	public AudioClip wall_crash;
	public AudioClip wall_flame;
	public AudioClip ricochet;
	}

[System.Serializable]
public class _SPECIAL
	{
	public AudioClip kill_skelet;
	public AudioClip kill_skelet_combo;
		
	public AudioClip forgitive_gladness;
	public AudioClip take_princess;
	public AudioClip ice_up;
	public AudioClip take_airbox;
	
	public AudioClip sand_backet;
	public AudioClip sand_castle;
	public AudioClip meteor_falling;
	
	public AudioClip CPflag;
	
	public AudioClip fish;
	
	public AudioClip gun_load;
	public AudioClip bomb_load;
	
	public AudioClip hit_wood;
	public AudioClip hit_ice;
	
	public AudioClip shield_restart;
	}	
	
[System.Serializable]
public class _RACE
	{
	public AudioClip prepare_signal;
	public AudioClip prepare_signal_last;
	public AudioClip crowd_glad;
	public AudioClip crowd_sad;
	public AudioClip crowd_start;
	}	
	
[System.Serializable]
public class _GAS
	{
	public AudioClip use;
	public AudioClip add;
	public AudioClip purchast_ads;
	}		
	
[System.Serializable]
public class _LAVA
	{
	public AudioClip start;
	public AudioClip end;
	public AudioClip fall_in_lava;
	}

[System.Serializable]
public class _KING
	{
	public AudioClip king_step;
	public AudioClip falling_crown_sword;
	public AudioClip angry;
	public AudioClip laught;
	public AudioClip sword;
	public AudioClip sword_up;
	}	

[System.Serializable]
public class _GIRL_PLANE
	{
	public AudioClip plane;
	}


[System.Serializable]
public class _TRAIN
	{
	public AudioClip unscrew;
	public AudioClip start_drill;
	public AudioClip stop_drill;
	public AudioClip stop_fire;
	}


[System.Serializable]
public class _PLANE
	{
	public AudioClip ene_shot;
	public AudioClip ene_hit;
	public AudioClip bomb_hit;
	public AudioClip ene_bomb_drop;
	public AudioClip take_all_girls;
	}

public _KIWI KIWI;
public _WOF WOF;
public _GAS GAS;
public _LAVA LAVA;
public _FX FX;
public _SPECIAL SPECIAL;
public _KING KING;
public _GIRL_PLANE GIRL_PLANE;
public _RACE RACE;
public _BIKE BIKE;
public _GUI GUI;
public _TRAIN TRAIN;
public _PLANE PLANE;
public _MUSIC MUSIC;



/// <summary>
/// Sets play so that Update keeps the playlist going. With loop false, Update moves to the next
/// track when this one ends.
/// </summary>
public void play_music (AudioClip clip, bool loop)
{
MUSIC.musicSource.clip = clip;
MUSIC.musicSource.Play();
MUSIC.play = true;
MUSIC.musicSource.loop = loop;
}

/// <summary>
/// Every play variant shares this gate: a nonzero global volume, a warm-up counter above 1, and
/// sound enabled on _S.PL, which must be assigned. Each call overwrites clip, pitch and volume on
/// the pooled source, so no setting carries over from its last use.
/// </summary>
public void play (AudioClip clip)
{
if (global_volume>0 && volume_hold_timer>1 && _S.PL.enable_sound) 
	{
	AudioSource AS = _S.POOL.GetAudioSource();
	AS.clip = clip;
	AS.pitch = 1;
	AS.volume = 1;
	AS.Play();
	}
}

public void play_speed (AudioClip clip, float speed)
{
if (global_volume>0 && volume_hold_timer>1 && _S.PL.enable_sound) 
	{
	AudioSource AS = _S.POOL.GetAudioSource();
	AS.clip = clip;
	AS.pitch = speed;
	AS.volume = 1;
	AS.Play();
	}
}

public void play_volume (AudioClip clip, float volume)
{
if (global_volume>0 && volume_hold_timer>1 && _S.PL.enable_sound) 
	{
	AudioSource AS = _S.POOL.GetAudioSource();
	AS.clip = clip;
	AS.pitch = 1;
	AS.volume = volume;
	AS.Play();
	}
}

public void play_volume_rnd (AudioClip clip, float volume)
{
if (global_volume>0 && volume_hold_timer>1 && _S.PL.enable_sound) 
	{
	AudioSource AS = _S.POOL.GetAudioSource();
	AS.clip = clip;
	// Random pitch within ±10% so repeated sounds vary.
	AS.pitch = Random.Range (0.9f, 1.1f);
	AS.volume = volume;
	AS.Play();
	}
}

public void play_volume_speed (AudioClip clip, float volume, float speed)
{
if (global_volume>0 && volume_hold_timer>1 && _S.PL.enable_sound) 
	{
	AudioSource AS = _S.POOL.GetAudioSource();
	AS.clip = clip;
	AS.pitch = speed;
	AS.volume = volume;
	AS.Play();
	}
}

public void play_rnd (AudioClip clip)
{
if (global_volume>0 && volume_hold_timer>1 && _S.PL.enable_sound) 
	{
	AudioSource AS = _S.POOL.GetAudioSource();
	AS.clip = clip;
	AS.pitch = Random.Range (0.9f, 1.1f);
	AS.volume = 1;
	AS.Play();
	}
}

public void click_GUI_btn ()
{
_S.AU.play (GUI.GUI_btn);
}

public void click_GUI_btn_select ()
{
_S.AU.play (GUI.GUI_btn_select);
}

/// <summary>
/// Cooldowns are clamped to 0–1 and decayed in Update at the rates set there.
/// </summary>
internal float bike_start_cull_down;
internal float splash_cull_down;
internal float wall_crash_cull_down;
float skeleton_combo_speed =  1;
float skeleton_combo_timer;
float plane_drop_bomb_timer;
internal float drift_loop_volume;
internal int cur_princess;
/// <summary>
/// Warm-up counter: it starts at 0 and Update adds 0.6 per frame while it is below 1. It reaches
/// 1.2 on the second frame, and effects play from then on.
/// </summary>
float volume_hold_timer;






public void kill_skeleton ()
{
print ("kill_skeleton_audio");

// Each kill raises the pitch by 0.12 and restarts a one-second window. From 1, kills play at 1.12,
// 1.24, 1.36 and 1.48. The fifth kill reaches 1.60, which is above 1.55, so it plays the combo
// clip, scores "skull_combo" and resets the chain.
skeleton_combo_speed +=  0.12f;
skeleton_combo_timer = 1.0f;

if (skeleton_combo_speed > 1.55f)
	{
	quavevan.add_cur_score ("skull_combo");
	play_rnd (SPECIAL.kill_skelet_combo);
	
	skeleton_combo_speed = 1;
	skeleton_combo_timer = 0;
	} else 
	play_speed (SPECIAL.kill_skelet, skeleton_combo_speed);

}




/// <summary>
/// Picks the drift clip for the bike's terrain type and restarts the loop. Its loudness comes only
/// from control_drift_loop, so the loop can play silently.
/// </summary>
public void switch_drift_loop ()
{
if ((_S.PL) && (_S.PL.Hero_bike)) 
	{ // GROUND
	if (_S.PL.Hero_bike.Ttype == bike._Ttype.ground) BIKE.drift_loop.clip = _S.AU.BIKE.drift_ground;
	
	// WATER
	if (_S.PL.Hero_bike.Ttype == bike._Ttype.water) BIKE.drift_loop.clip = _S.AU.BIKE.drift_water;
	
	// AIR
	if (_S.PL.Hero_bike.Ttype == bike._Ttype.air) BIKE.drift_loop.clip = _S.AU.BIKE.drift_air;
	
	BIKE.drift_loop.Play();
	}
}

void control_drift_loop ()
{
float target_volume = 0;

// Full volume only while drifting by hand on an uncrashed bike. On ground, either hit_B or hit_F
// must have found a transform; on water, both must miss and the bike must be below y -0.15; in
// air, always.
if ((_S.PL) && (_S.PL.Hero_bike) && _S.PL.enable_sound)
	if (!_S.PL.Hero_bike.crashed() && 
		_S.PL.Hero_bike.drift_hold>0 && 
		!_S.PL.Hero_bike.auto_drift) 
	{ // GROUND
	if (_S.PL.Hero_bike.Ttype == bike._Ttype.ground)
		if ((_S.PL.Hero_bike.hit_B.transform) || (_S.PL.Hero_bike.hit_F.transform)) target_volume = 1;
	
	// WATER
	if ((_S.PL.Hero_bike.Ttype == bike._Ttype.water) &&
		(!(_S.PL.Hero_bike.hit_B.transform) &&
		 !(_S.PL.Hero_bike.hit_F.transform) &&
		  (_S.PL.HeroBikeT.position.y < -0.15f))) 
		  target_volume = 1;
	
	// AIR
	if (_S.PL.Hero_bike.Ttype == bike._Ttype.air) target_volume = 1;
	}
// Easing at rate 10 per second fades the drift sound instead of cutting it; at 60 fps each frame
// closes about a sixth of the gap.
drift_loop_volume = Mathf.Lerp(drift_loop_volume, target_volume, Time.deltaTime*10);
}

void control_skeleton_combo ()
{
// Once the window after a kill runs out, the pitch returns to 1, so the next kill starts a new
// combo.
if (skeleton_combo_timer>0) 
	skeleton_combo_timer -= Time.deltaTime; else
	skeleton_combo_speed = 1; // OFF
}

/// <summary>
/// Called repeatedly during a drop; the timer limits the clip to one play every 0.1–0.2 s.
/// </summary>
public void plane_drop_bomb ()
{
plane_drop_bomb_timer -= Time.deltaTime;
if (plane_drop_bomb_timer<0) 
	{
	play_rnd (PLANE.ene_bomb_drop);
	plane_drop_bomb_timer = Random.Range (0.1f,0.2f);
	}
}

void Start () 
{
// The playlist is all_music[0] first, then [1]–[3] in shuffled order, then [4], so all_music needs
// at least five entries.
for (int i = 1; i<4; i++) MUSIC.music_loop.Add (MUSIC.all_music[i]);

MUSIC.music_loop = quavevan.ShuffleAcList (MUSIC.music_loop);

MUSIC.music_loop.Add (MUSIC.all_music[4]);
MUSIC.music_loop.Insert (0,MUSIC.all_music[0]);

}//----open

public void next_cur_music ()
{
MUSIC.current_music_loop++;
// Wraps after the last track; with five tracks, index 4 goes back to 0.
if (MUSIC.current_music_loop> MUSIC.music_loop.Count-1) 
	MUSIC.current_music_loop = 0;
}

void Update () 
{
if (!MUSIC.culldown && MUSIC.play) // UP
	{
	MUSIC.musicSource.volume = music_volume ;
	
	// When the source stops and loop is off, it moves to the next track. When loop is on, it
	// replays the current index without looping, so later tracks advance.
	if (!MUSIC.musicSource.isPlaying)
		{
		if (!MUSIC.musicSource.loop) 
			{ // if first launch!
			next_cur_music ();
			
			play_music (MUSIC.music_loop[MUSIC.current_music_loop], false);
			} else 
				play_music (MUSIC.music_loop[MUSIC.current_music_loop], false);
		}
	
	} else // OFF
	{
	// The fade uses unscaled time, so it lasts one second even while paused. At zero it stops and
	// clears culldown; if play is still true, the branch above starts the music again on the next
	// frame.
	MUSIC.musicSource.volume = Mathf.Clamp01(MUSIC.musicSource.volume - Time.unscaledDeltaTime);
	if (MUSIC.musicSource.volume == 0) 
		{
		MUSIC.culldown = false;
		MUSIC.musicSource.Stop();
		}
	}

control_drift_loop ();
control_skeleton_combo ();
// The bike start cooldown runs out within a second; splash and wall crash run out within about a
// fifteenth of a second.
bike_start_cull_down = Mathf.Clamp01(bike_start_cull_down - Time.deltaTime);
splash_cull_down = Mathf.Clamp01(splash_cull_down - Time.deltaTime*15);
wall_crash_cull_down = Mathf.Clamp01(wall_crash_cull_down - Time.deltaTime*15);

if (volume_hold_timer<1)
	volume_hold_timer+= 0.6f;

}// Update -------


/// <summary>
/// Counted during a frame and turned into a single sound in LateUpdate.
/// </summary>
internal int bang_count;//-------------------


public void take_princess ()
{
// Pitch is 1 plus the entry times 0.1; an entry of 3 gives 1.3.
_S.AU.play_speed(_S.AU.SPECIAL.take_princess, 1+ princess_song[cur_princess]*0.1f);

cur_princess ++;
if (cur_princess>=princess_song.Length) cur_princess = 0;
}

void LateUpdate ()
{
// Volume is capped at 0.6 of the eased value, and pitch follows timeScale so slow motion lowers
// the drift sound.
BIKE.drift_loop.volume = drift_loop_volume*0.6f;
BIKE.drift_loop.pitch = Time.timeScale;

if (bang_count>0) 
	{
	// One or two bangs play bang, and three or more play mega_bang, so there is at most one
	// explosion sound per frame.
	if (bang_count<3)
		_S.AU.play_rnd(_S.AU.FX.bang); 
		else
		_S.AU.play_rnd(_S.AU.FX.mega_bang);
	
	bang_count = 0;
	}
}

}
