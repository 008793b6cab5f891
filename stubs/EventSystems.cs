// Stand-in for the Unity engine (UnityEngine.EventSystems): IEventSystemHandler, IPointerClickHandler, AbstractEventData, BaseEventData, PointerEventData, UIBehaviour. Plain replacement so the game's scripts build and run without Unity.

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public abstract class AbstractEventData
	{
	}

	public class BaseEventData : AbstractEventData
	{
		internal BaseEventData()
		{
		}
	}

	// Made by the stand-in when the host clicks a Button (Button.Click); no script builds one.
	public class PointerEventData : BaseEventData
	{
		internal PointerEventData()
		{
		}
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}
