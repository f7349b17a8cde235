/*
 * When an object named Player first enters this trigger, it sends one "progression" event with
 * this object's name as the stage and Time.fixedTime.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class SendAnalytics : MonoBehaviour {

	private bool DataSent;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
	
		if (other.name == "Player" && DataSent == false) 
		{
			string eventName = "progression";
			
			Dictionary<string, object> EventParams = new Dictionary<string, object>();
			EventParams.Add("stage", this.name);
			EventParams.Add("time", Time.fixedTime);
			
			Analytics.CustomEvent(eventName, EventParams);

			// Later entries send nothing.
			DataSent = true;
		}
	}

}
