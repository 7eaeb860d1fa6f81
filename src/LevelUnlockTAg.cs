/*
 * Shows a level's lock tag and hides it once the level is unlocked. The unlocked flag lives in
 * PlayerPrefs under IsUnlocked_ plus the level name, and a zero-cost level unlocks itself in
 * Start.
 */
using UnityEngine;

public class LevelUnlockTAg : MonoBehaviour {

	public string levelName;
	public DefaultInt cost;
	public MultiText costText;
	
	public void Start(){
		if((int)this.cost == 0){
			this.Unlock();
		}
		this.costText.SetText(((int)this.cost).ThousandSeperate());
		this.UpdateState();
	}
	
	public bool isUnlocked(){
		return PlayerPrefs.GetInt("IsUnlocked_"+this.levelName, 0) == 1;
	}
	
	public bool CanUnlock(){
		return ScoreHandler.GetInstance().getScore() >= (int)this.cost;
	}
	
	public void Unlock(){
		if(!this.CanUnlock())return;
		// The cost is deducted as a negative increment, so a score of 2000 and a cost of 1500
		// leave 500.
		ScoreHandler.GetInstance().incrementScore(-(int)this.cost);
		PlayerPrefs.SetInt("IsUnlocked_"+this.levelName, 1);
		this.UpdateState();
	}
	
	private void UpdateState(){
		Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers){
			r.enabled = !this.isUnlocked();
		}
	}
}
