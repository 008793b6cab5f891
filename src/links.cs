/*
 * Opens inspector-set URLs through Application.OpenURL; open_more_games uses the Play Market
 * field.
 */
using UnityEngine;

public class links : MonoBehaviour
{
	public string quavevan_games_appstore;
	public string quavevan_games_playmarket;
	public string quavevan_games_twitter;
	
	public void open_twitter(){
		Application.OpenURL(quavevan_games_twitter);
	}

	public void open_more_games(){
		Application.OpenURL(quavevan_games_playmarket);
	}
} // class_end
