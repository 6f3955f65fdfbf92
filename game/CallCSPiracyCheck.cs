/*
 * Finds a CheckPiracy component at start. While one exists, it polls CheckPiracy.IsPiracy each
 * frame until the result is other than -1, then stores 1 or 0 and stops polling.
 */
using UnityEngine;


public class CallCSPiracyCheck : MonoBehaviour
{
	private CheckPiracy _piracyClass;
	private int _isPiracy;

	//------------------------------------------------------------------
	void  Start (){
		// -1 marks the result as not yet known, which is what keeps Update polling.
		_isPiracy = -1;
		_piracyClass = (CheckPiracy)GetComponent ("CheckPiracy");
		if (!_piracyClass)
			Debug.Log(("CheckPiracy class not loaded"));
	}
	
	void Update (){
		if( _isPiracy == -1 && _piracyClass ) {
			
			if ( CheckPiracy.IsPiracy() != -1 ) {
				_isPiracy = (CheckPiracy.IsPiracy() == 1) ? 1 : 0;
				if ( _isPiracy == 1 ) {
				}
			}
		}
	}
}
