/*
 * Begin is called for the firefighter mission, and both of its methods do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionFirefighter : MonoBehaviour
{


	void Start ()
    {

	}

    public void Begin()
    {

    }


}
