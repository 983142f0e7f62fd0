using UnityEngine;

public class Sample : MonoBehaviour
{ 
	public CGoogleAnalytics ga;
   
    // Use this for initialization
   	void Start()
    {
		Debug.Log("google");
		ga.analytics.TrackSession(true);
		ga.analytics.TrackAppview("SampleScreen");
		ga.analytics.TrackEvent("eventCategory", "eventLabel", "eventAction", 1234);
		ga.analytics.TrackSession(false);
    }
	
    // Update is called once per frame
    void Update()
    {
    }
}
