/*
 * One row of selectable items built from this object's active children and sorted left to right by
 * x. It keeps a highlight index and an activeLength that limits how many leading items are shown
 * and reachable. The highlighted item pulses in scale every frame.
 */
using UnityEngine;

[System.Serializable]
public class MenuScript : MonoBehaviour {
	private Transform[] subs;
	private int highlight;
	private int activeLength;
	public string[] secrets;
	
	/// <summary>
	/// Only children active at Awake are collected; setActiveLength later toggles them, so any
	/// child inactive at that point never joins the row.
	/// </summary>
	public virtual void Awake ( ) {
		highlight = 0;

		var len = 0;
		foreach (Transform item in transform) {
			if (item.gameObject.activeInHierarchy) len++;
		}
		
		subs = new Transform[len];
		
		var i = 0;
		foreach (Transform item in transform) {
			if (item.gameObject.activeInHierarchy) {
				subs[i] = item;
				i++;
			}
		}
		
		// Exchange sort by world x, ascending, so index 0 is the leftmost item.
		for (var j = 0; j < i; j++) {
			for (var k = j+1; k < i; k++) {
				if (subs[j].position.x > subs[k].position.x) {
					var temp = subs[j];
					subs[j] = subs[k];
					subs[k] = temp;
				}
			}
		}
		
		activeLength = subs.Length;
	}

 	public virtual int getSize() {
		return subs.Length;
	} 
	
	public virtual int getActiveLength() {
		return activeLength;
	}
	
	/// <summary>
	/// Clamps e to 1..size, pulls the highlight back inside the range and shows only the first e
	/// items, e.g. 100 on a six-item row gives 6.
	/// </summary>
	public virtual void setActiveLength(int e) {
		if (e < 1) 				e = 1;
		if (e > subs.Length)	e = subs.Length;
		
		activeLength = e;
		if (highlight >= activeLength) highlight = activeLength - 1;
		for (var i=0;i<subs.Length;i++)
			subs[i].gameObject.SetActive(i < activeLength);
	}
	
	public virtual Vector3 getSelectedItemPosition() {
		return subs[highlight].position;
	}
	
	public virtual int getHighlight() {
		return highlight;
	}
	
	public virtual void setHighlight (int i) {
		if (i < activeLength && i >= 0) 
			highlight = i;
	}
	
	public virtual Vector3 getItemPosition(int i) {
		if (i < subs.Length && i >= 0)
			return subs[i].position;
		else return Vector3.zero;
	}
	

	/// <summary>
	/// Returns false when the move hit an end and was clamped, e.g. highlight 4 with activeLength 5
	/// moved by +5 stays at 4 and returns false.
	/// </summary>
	public virtual bool cursorMoveBy(int i) {
		bool ret;
		highlight += i;
		if (highlight < 0) {
			highlight = 0;
			ret = false;
		}
		else if (highlight >= activeLength) {
			highlight = activeLength - 1;
			ret = false;
		}
		else ret = true;
		return ret;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// Scale swings between 0.95 and 1.0; an item the highlight leaves keeps its last scale.
		subs[highlight].localScale = Vector3.one*(0.95f + 0.05f*Mathf.Abs(Mathf.Sin(2*Time.time)));
	}
}
