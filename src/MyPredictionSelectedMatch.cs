/*
 * Holds the home and away rows of one match and sends a prediction number or a team name to one of
 * them by side, with a lazily found scene instance exposed through a static accessor.
 */
using PredictionModels;
using PredictionSystem;
using UnityEngine;

public class MyPredictionSelectedMatch : MonoBehaviour
{
	public int currentMatchID;
	[SerializeField]
	public MyPredictionRow homePredictionRow;
	[SerializeField]
	public MyPredictionRow awayPredictionRow;

	private static MyPredictionSelectedMatch instance;

	public static MyPredictionSelectedMatch Instance
	{
		get
		{
			Debug.Log(string.Empty);
			// A null instance, whether never assigned or destroyed, triggers a scene search; the
			// result stays null if no such component exists.
			if (instance == null)
			{
				instance = FindObjectOfType<MyPredictionSelectedMatch>();
			}

			return instance;
		}

		set => instance = value;
	}

	public void setPredictionNumber(HomeAway homeAway, int number)
	{
		// Any value other than Home, not only Away, writes to the away row.
		if (homeAway == HomeAway.Home)
		{
			homePredictionRow.predictionData.predictNumber = number;
		}
		else
		{
			awayPredictionRow.predictionData.predictNumber = number;
		}
	}

	public void setTeamName(HomeAway homeAway,string name)
	{
		if (homeAway == HomeAway.Home)
		{
			homePredictionRow.teamName.text = name;
		}
		else
		{
			awayPredictionRow.teamName.text = name;
		}
	}
}
