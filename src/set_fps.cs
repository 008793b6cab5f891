using UnityEngine;
using UnityEngine.UI;

public class set_fps : MonoBehaviour
{
    public int fps = 60;
    public Text T;
    private float updateRate = 4f;
    private int	frameCount;
    private float nextUpdate;

    void Awake ()
    {
        Application.targetFrameRate = fps;
		// Caps a single frame's step at 50 ms, so a stall can't make objects jump forward.
		Time.maximumDeltaTime = 0.05f; // Разрыв времени для одного кадра - разрешается только 50 мсек за один кадр рассчитывать (20fps), последующие пересчитывать заново, чтобы не было йоба-скачков в эти сто мсек при резкой смене информации
    } // awakeE

    void Start()
    {
       nextUpdate = Time.time; // сразу же отрисовать после запуска первый раз
    } // startE

  void Update ()
    {
        //если указан текст
        if(T)
        {
            //добавляем один к количеству кадров
            frameCount++;
            //если такт отрисовки наступил
            if (Time.time > nextUpdate)
            {
                // Переносим такт отрисовки на следующий
                nextUpdate += 1.0f / updateRate;

                //высчитываем значение FPS 
                var	FPstring = "" + (int)(frameCount * updateRate);
                    
                //выводим результат
                T.text = "fps " + FPstring;

                // Credits entry 13 also shows the FPS, but only while its child is visible.
                if(_S.NUI.elements.credits[13].transform.GetChild(1).gameObject.active){
                _S.NUI.elements.credits[13].transform.GetChild(1).GetComponent<Text>().text = FPstring + "\n<size=15>fps</size>";
                }


                //обнуляем количество кадров
                frameCount = 0;
            }
        }
    }

}
