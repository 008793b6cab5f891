using UnityEngine;

/// <summary>
/// Coin drawn from a 3×3 sprite sheet. Plain coins hop at random moments; gold coins bob up and
/// down. Once its npc_life reaches zero it is collected, shows particles and turns itself off after
/// a second.
/// </summary>
public class coin : MonoBehaviour
{
    public bool gold;
    public Renderer MeshR;
	private float	ang; //angle_coord
	private float	jump_timer;
	private float jump;
  	public GameObject target;
  	public GameObject parts;
  	private int uvAnimationTileX = 3;
	private int uvAnimationTileY = 3;
	private float frame = 1.0f;
	public float cur_frame = 1.0f;

	void Start () {
    parts.active=false;
    jump_timer=Random.Range(2f,5f);
    transform.eulerAngles=new Vector3(0,Random.Range(0,360),0);
    if(Random.Range(0,2)==1){
    	// About half the coins are drawn mirrored through a negative X scale, for variety.
    	transform.GetChild(0).localScale=new Vector3(-0.8f,0.8f,0.8f);
    }
	} // startE

	void OnEnable () {
        if (_S.LVLS) {
            if (gold) {
                transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
                gold = true;
                cur_frame = 9f;
                frame = cur_frame;
                set_frame();
            } else {
                transform.localScale = new Vector3(1f, 1f, 1f);
                // Plain coins pick an odd frame, 1, 3, 5 or 7; the next even frame is their jump
                // pose. Gold coins always use frame 9.
                cur_frame = Random.Range(0, 4) * 2 + 1;
                frame = cur_frame;
                set_frame();
            }
        } // rnd_scale_and_anim

        jump_timer = 0;
        jump = 0;
    } // OnEnableE

    void Update ()
    {
        if (transform.position.x + 15 < _S.cam_root.transform.position.x)
        {
            gameObject.active = false; // Закрытие происходит при выходе за область видимости камеры, а не за обходом объекта игроком
        } // cam_zone

        if (target.active)
        { // Если процесс сбора монетки еще не запущен.
            if (!gold)
            {
                // The jump pose is the default; the resting frame replaces it near the ground or
                // while vertical speed is under 1.
                frame = cur_frame + 1;
                if (MeshR.transform.localPosition.y < 0.3f)
                {
                    jump_timer -= Time.deltaTime;
                    frame = cur_frame; // анимация прыжка только когда монетка внизу и переход происходит с одной монетки на другую быстро
                }
                else
                {
                    if (Mathf.Abs(jump) < 1)
                    {
                        frame = cur_frame;
                    }  // анимация прыжка только когда монетка внизу и переход происходит с одной монетки на другую быстро
                } // анимация перехода изображения, перед этим переход на "кружочек" в стартовом положении анимации, затем в конце перехода "кружочек" убираем начиная с пола

                if (jump_timer < 0)
                {
                    jump_timer = Random.Range(2f, 5f);
                    // A hop starts every 2 to 5 s with an upward speed of 5, under gravity of 25
                    // per second.
                    jump = 5f;
                } // запуск прыжка

                // Придаем физические свойства монетке и заставляем её подпрыгнуть при активации прыжка
                MeshR.transform.localPosition += new Vector3(0, jump, 0) * Time.deltaTime;
                jump -= Time.deltaTime * 25f; // гравитация
                if (MeshR.transform.localPosition.y < 0.1f)
                { // Если коснулась земли, то ограничиваем косание
                    MeshR.transform.localPosition = new Vector3(0, 0.1f, 0);
                    // Each bounce keeps 40% of the speed in the other direction; below 2 the coin
                    // comes to rest at 0.1.
                    jump *= -0.4f;
                    if (Mathf.Abs(jump) < 2f)
                    {
                        jump = 0f;
                    }
                } // ударяется об землю - оттормаживание при ударе и остановка, если прыжок меньше 2-дух 
            }
            else
            {
                jump += Time.deltaTime * 3.5f;
                // Gold coins bob between 0 and 0.3 on a sine wave.
                MeshR.transform.localPosition = new Vector3(0, Mathf.Sin(jump) * 0.15f + 0.15f, 0);
            } // золотая монетка

            // Поварачиваем изображение лицом к камере
            transform.eulerAngles = new Vector3 ( 0, _S.cam_root.transform.eulerAngles.y + 90, 0);

            set_frame();
            // Капсула уничтожается при сборе, ее след становится неактивеым как только оно истрачивается
            if (transform.GetComponent<npc_life>().life <= 0)
            {
                kill();
            } // параметры npc_life
        } else
        {
            //Если монетка не активна, то она или кувыркается или уничтожается. Процесс сбора при этом заблокирован
            jump_timer -= Time.deltaTime;
            // After collection, jump_timer has been set to 1, so the coin turns itself off one
            // second later.
            if (jump_timer < 0)
            {
                // Picks a fresh plain frame for the next time the pooled coin is enabled.
                cur_frame = Random.Range(0, 4) * 2 + 1;
                jump_timer = Random.Range(2f, 5f);
                print("1 kill");
                gameObject.active = false;
            } // sec passed
        }  // coin_active

    } // updateE

    void kill()
    {
        _S.PL.cur_stat.skulls++;
        _S.AU.kill_skeleton();

        //анимирование монетки в момент ее смерти(сбора монетки игроком), движение этой анимации в направлении движения игрока.
        var npc_com = transform.GetComponent<npc_life>();
        var death_vel = npc_com.death_vel;
        // The particle yaw follows the hit direction in the X/Z plane.
        float angle_death = Mathf.Atan2(death_vel.x, death_vel.z) * Mathf.Rad2Deg;

        if (gold) {
            quavevan.add_cur_score("skull_gold_coin");
        } else {
            quavevan.add_cur_score("skull_coin");
        }

        // Паритиклы вращаем по направлению движения
        parts.SetActive(true);
        parts.transform.eulerAngles = new Vector3(0, angle_death, 0);

        // Turning off the target blocks a second collection and switches Update to the countdown
        // branch.
        target.active = false;
        jump_timer=1;

    } // killE

    void set_frame(){ // texture_coord
        var texIndex = (int)(frame - 1);
        // The frame number starts at 1 and wraps over the 9 cells. Example: frame 5 → index 4 →
        // column 1, row 1 → offset (0.333, 0.333). Rows are counted from the top, since V runs
        // upward.
        texIndex %= uvAnimationTileX * uvAnimationTileY;
        
        var size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
        var uIndex = texIndex % uvAnimationTileX;
        var vIndex = (texIndex / uvAnimationTileX);
        var offset = new Vector2 (uIndex * size.x, 1.0f - vIndex * size.y - size.y);
        MeshR.material.SetTextureOffset("_MainTex", offset);
        MeshR.material.SetTextureScale("_MainTex", size);           
    } // set_frameE

} // class_end
