using UnityEngine;

/// <summary>
/// Drop zone that grows as the hero approaches, lowers a bomb onto the bike, slows time while the
/// player aims, then throws the bomb or blows it up on the rider.
/// </summary>
public class bomb_drop_place : MonoBehaviour
{

	// Определяет время между запуском и эффектом - он предполагает замедление и небольшую задержку перед внесением изменений в игру
	private float set_time_scale = 0.025f; // До какого значения замедлить игроваое время
	internal float effect_time = 0.0f; // _Величина от 0 до 1. Определяет время задержки. 0 - значит ее нет.
	internal GameObject Bomb; // Будущая бомба
	public Transform ico;
	internal bool active = true; //Является ли объект активным

	void  Start ()
	{
		// Starts invisible; Update grows it only once the hero is within 10 units ahead of it.
		transform.localScale = new Vector3(0, 0, 0);
	} // startE

	public void reset_bdp()
	{
		Bomb = null; 
		effect_time = 0.0f;
		active = true; 
		transform.localScale = new Vector3(0, 0, 0);
		// The icon lies flat (270 on X) and faces 90 degrees off the camera yaw, so it reads the
		// same way after each reuse.
		ico.eulerAngles=new Vector3(270f,_S.cam_root.transform.eulerAngles.y-90f,0f);
	} // reset_bdp_end

	void  Update ()
	{
		// Завершаем свое существование
		if (_S.cam_root.transform.position.x - 15.0f > transform.position.x) {
            // Retired once it falls 15 units behind the camera root; reset_bdp restores it for
            // reuse.
            gameObject.active = false; 
		} // cam_zone_end


		// Если герой не в радиусе опускания - опускаемся
		if ((_S.PL.Hero && _S.PL.Hero.transform.position.x - 01.0f > transform.position.x) || effect_time > 0) {
			// затухание
			var scl = transform.localScale.x; 
			// Unscaled time keeps shrinking at the same speed while the game is slowed; at 5 per
			// second a full-size zone vanishes in 0.2 s.
			var next_scl = Mathf.Clamp01 (scl - (Time.unscaledDeltaTime) * 5.0f);
			transform.localScale = new Vector3(next_scl, next_scl, next_scl);
		} else {
			// Если герой приблизился в радиусе опускания, то увеличиваем линейные размеры до определенного размера
			if (_S.PL.Hero ) {
				// Grows only when the zone lies less than 10 units ahead of the hero, and shrinks
				// once the hero is 1 unit past it.
				if (_S.PL.Hero.transform.position.x + 10.0f > transform.position.x) {
					// увеличение тени
					var scl = transform.localScale.x; 
					var next_scl = Mathf.Clamp01 (scl + (Time.unscaledDeltaTime) * 5.0f);

                    // Fires once per approach, on the frame the scale crosses 0.5, and only while
                    // the main tutorial is not finished.
                    if (!_S.PL.help.main_game & scl <= 0.5f & next_scl >= 0.5f) {

                        _S.NUI.call_plane_girl_str("kiwi_mt08_bomb_dp", NUI_menu._plane_girl_mode.online_midle, NUI_kiwi._Atype.simple);
                        _S.POOL.get_help_arrow(transform.position, Vector3.zero, null);
                        if(!_S.PL.help.mt08_first_bdp){
                            // The first drop zone ever seen also triggers a one-off slow-motion
                            // hint, remembered in the help flag.
                            _S.NUI.slomo_timer = 1.0f;
                            _S.PL.help.mt08_first_bdp = true;
                        }

                    } // main_game_end

					transform.localScale = new Vector3(next_scl, next_scl, next_scl);

				} // Отображаем, когда подъезжает герой
			} // Если герой есть, то осуществляем взаимодействие
		} // Подымание бомбы ведет к затуханию, иначе - увеличение 



		// При взаимодействии с игроком
		if (_S.PL.HeroBikeT.position.y < 500.0f & _S.PL.Hero_bike.cur_movement_speed > 1.0f & transform.localScale.x == 1.0f & active & _S.PL.Hero && _S.PL.Hero_biker.biker_do == biker._biker_do.ride_bike) {
			// определение расстояния путем измерения расстояния, а не с оглядкой на вид (потому что отстижение по объемам естественное намного меньше реального в ширину)
			var dst = new Vector2 (_S.PL.HeroBikeT.position.x - transform.position.x, _S.PL.HeroBikeT.position.z - transform.position.z).magnitude;
			// Distance is measured in X and Z only, so bike height doesn't matter; effect_time at
			// zero means no capture has started yet.
			if (dst < 1f & effect_time == 0.0f) {
                // A tiny positive value marks the capture as started, so this block runs once and
                // LateUpdate takes over.
                effect_time = 0.001f;
                _S.PL.boom_arrow.active=true;
					// Clears the arrow's slide and texture offset left over from the previous
					// capture.
					_S.PL.boom_arrow.transform.GetChild(1).transform.localPosition = new Vector3(0,0,0);
                    _S.PL.boom_arrow.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.SetTextureOffset("_MainTex",new Vector2(0,0));
                // Game time drops to 0.025, about 1/40 speed, for as long as the player aims.
                _S.NUI.time_scale = set_time_scale; // замедляем время игры
                _S.POOL.crash_walls_point(transform.position, 5f);
				_S.AU.play (_S.AU.SPECIAL.bomb_load); // звук опускающейся бомбы
                Bomb = _S.POOL.add_bomb (_S.PL.Hero.transform.position, _S.PL.upgrades.cur_megabomb); // 	созданеи бомбы на месте предыдущей
				// Starts almost invisible; LateUpdate eases it into place under the hero.
				Bomb.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f); // Делаем ее крошечной, так как привязка будет происходить в update
                if(!_S.PL.help.main_game){
                    _S.NUI.call_plane_girl_str("kiwi_mt08_bomb_dp_atack", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion);
                    _S.POOL.show_finger(false);
                }
			}
		} // если условия в зоне действия опускания бомбы захвачены
	} // updateE

	void  LateUpdate ()
	{
		// Runs every frame of a capture until the throw or the blast sets active to false.
		if (effect_time > 0.0f & active & !_S.NUI.pause) {

			// Keeps the rider invulnerable and drifting toward the side of the track away from the
			// centre line while aiming.
			_S.PL.Hero_bike.god_culldown = 0.6f;
			_S.PL.Hero_bike.culldown_color = Color.white;
			_S.PL.Hero_bike.auto_drift = true;

			if (_S.PL.HeroBikeT.position.z>0f){
			_S.PL.Hero_bike.movement_angle = 45.0f;
			} else {
			_S.PL.Hero_bike.movement_angle = - 45.0f;	
			}
			// Removes a quarter of the current steering each frame so the bike settles quickly
			// onto the new angle.
			_S.PL.Hero_bike.cur_movement_angle*= 0.75f;


			// Взаимодействие с игроком
			Bomb.transform.position = Vector3.Lerp (Bomb.transform.position, _S.PL.Hero.transform.position + new Vector3 (0.0f, 0.65f + Bomb.transform.localScale.x * 0.5f, 0.0f), 0.1f); // Бомба под игроком
			
			
			// Продвижение эффект-времени в соответствии с амплитудной модуляцией - для плавного запуска и плавного затухания
			effect_time = Mathf.Repeat (effect_time + Time.unscaledDeltaTime * 0.4f, 1.0f);
			
			// 02. Прицел должен быть обязательно вытянут позади объекта относительно центра экрана, на 10 метров (его количество) и запираться в повороте относительно игрока в промежутке от +-45 градусов
			_S.PL.boom_arrow.transform.position = _S.PL.Hero.transform.position - (_S.PL.Hero.transform.position - _S.cam_go.transform.position).normalized * 10f;
			// effect_time wraps from 1 back to 0 in 2.5 s of real time (0.4 per second). The sine
			// makes the arrow swing ±45 degrees around the zone's yaw; at effect_time 0 it starts
			// at -60 degrees of phase, about -39 degrees of yaw.
			_S.PL.boom_arrow.transform.eulerAngles = new Vector3(0.0f, Mathf.Sin((effect_time * 360 - 60.0f) * Mathf.Deg2Rad) * 45 + transform.eulerAngles.y, 0.0f);

			// 03. При завершении эффект-времени, снаряд вылетает по направлению, где находится игрок, а прицел источтается.
            // При остановке времени, модельку двигаем в бок
            if (Time.timeScale <= 0.1f) {
                // With time nearly stopped, the arrow model slides out to x 2.5; the texture
                // countdown below starts only past 2.4.
                _S.PL.boom_arrow.transform.GetChild(1).transform.localPosition = Vector3.Lerp( _S.PL.boom_arrow.transform.GetChild(1).transform.localPosition, new Vector3(2.5f, 0.0f, 0.0f), Time.unscaledDeltaTime * 15.0f);
                
			} else {
                _S.PL.boom_arrow.transform.GetChild(1).transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f); // Обнуляем для следующего захвата

            }

			var mat = _S.PL.boom_arrow.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material; // Объект материала
            // Двигает косточок arrow back только при окончании линейного размаха arrow
            var mat_val = 0.0f; if(_S.PL.boom_arrow.transform.GetChild(1).transform.localPosition.x>2.4f){ mat_val = Mathf.Clamp (mat.GetTextureOffset("_MainTex").x - Time.unscaledDeltaTime *  0.055f , -0.2f, 0.0f);}
            mat.SetTextureOffset ("_MainTex", new Vector2 (mat_val, 0.0f));

			// Resolves the capture when the arrow was turned off (a throw), the fuse ran out, or
			// the rider left the bike with no parachute.
			if (_S.PL.boom_arrow.active == false || mat_val < -0.18f || (_S.PL.Hero_biker.biker_do == biker._biker_do.ride_bike == false & _S.PL.Hero_bike.parachute == null)) {
                // Спрятать курсор независимо от результата опускания бомбы
                _S.POOL.hide_finger();

				// Fuse ran out: the bomb blows up on the hero and costs one life, or crashes the
				// bike if no lives remain.
				if (mat_val < -0.18f) {
					_S.PL.Hero_bike.god_culldown = 0f;
					Bomb.GetComponent<bomb> ().bang(); // Взрыв
					if (_S.PL.hero_lifes.Count > 0) {
						_S.PL.destroy_life();
						// Brief invulnerability after losing a life, so the same blast can't take
						// a second one.
						_S.PL.Hero_bike.god_culldown = 1f;
					} else {
						_S.PL.Hero_bike.crash (_S.PL.Hero_bike.bike_velocity);
					}
					_S.PL.Hero_biker.burning = 1f;
				} else {
                    // Убираем подсказку
                    if(!_S.PL.help.main_game){
                        _S.NUI.clear_plane_girl();
                    }
                    // Швыряем бомбу в направлении, куда указывали
                    var BombCS = Bomb.GetComponent<bomb>();
					_S.AU.play_rnd (_S.AU.FX.throwing);
					// The arrow's yaw plus 90 degrees becomes a flat direction in X and Z,
					// matching the aim the player saw.
					BombCS.direct = new Vector3 (Mathf.Sin ((_S.PL.boom_arrow.transform.eulerAngles.y + 90.0f) * Mathf.Deg2Rad), 0f, Mathf.Cos ((_S.PL.boom_arrow.transform.eulerAngles.y + 90.0f) * Mathf.Deg2Rad));
					BombCS.droped = true;
					BombCS.excludes.Add (_S.PL.Hero_biker.bike); // Исключает самоуничтожение путем приближения к ней
				}
				
				// Restores player control, sets steering back to half the drift angle the other
				// way, and brings time back to normal. The zone then stays inactive until
				// reset_bdp.
				_S.PL.set_AI (_S.PL.Hero, false);
				_S.PL.Hero_bike.auto_drift = false; 
				_S.PL.Hero_bike.cur_movement_angle = - _S.PL.Hero_bike.movement_angle * 0.5f;
				_S.PL.boom_arrow.active = false; // Уничтожаем стрелочку
				_S.NUI.time_scale = 1.0f; // Нормализуем воемя виртуальной реальности
				active = false;	// Обозначаем этот объект как неактивный
			} // если объект, указывающий на опускание бомбы, истартился или захват отменен

		} // Если эффект-время положительный

	} // lateupdateE


} // class_end
