/*
 * A scene behaviour whose Start and Update do nothing.
 */
using UnityEngine;

namespace CS.Codes.Scene{
	public class GameLogin : MonoBehaviour {
		

		void Start() {


			

		}
 
		void Update() {

		}

	}

}
