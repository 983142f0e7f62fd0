/*
 * Sets up the ranking scene and opens the ranking screen chosen in the shared game data. Start
 * builds a root "GUI" object and creates every ranking and voting screen, handing each this
 * component. It then creates the marriage level-up effect and the short menu, and removes the
 * loading view once everything exists. On the first Update it reads the ranking kind, activates
 * the matching screen and puts it into its Ranking state. It then switches to Wait so the screen
 * is opened only once.
 */
using UnityEngine;

public class RankingBase : MonoBehaviour
{   
	//シーン管理
	public enum Scene
	{
		Update,
		Wait,
	}
	/// <summary>
	/// Start sets this to Update. Update changes it to Wait after one dispatch, so setting it back
	/// to Update opens the current kind's screen again.
	/// </summary>
	public Scene scene;
	//ゲーム管理上の必要なGUI
	public GameObject GUI{get; private set;}
	public ShortMenuMain shortMenu{get; private set;}
	//各画面のスクリプト
	public RankingList rankList{get; private set;}
	public RankingRank rankRank{get; private set;}
	public RankingRule rankRule{get; private set;}
	public RankingPrize rankPrize{get; private set;}
	public RankingResult rankResult{get; private set;}
	public RankingVoteEntry rankVoteEntry{get; private set;}
	public RankingVote rankVote{get; private set;}
	public RankingVoteSearchUser rankVoteSearchUser{get; private set;}	
	public RankingVoteConfirm rankVoteConfirm{get; private set;}	
	public RankingVoteResult rankVoteResult{get; private set;}	
	
	public MarriageLevelUpPop marriageLevelUpPop{get; private set;}

	private void Start ()
	{
		AppGameData gameData = (AppGameData)AppFunc.Instance().getGameData ();
		
		CommonFunc.Instance().debugLog(Application.loadedLevelName);
		AppManager.GetAppManager ().changeSceneFarmBGIsActive (Application.loadedLevelName);
		
		//シーン管理
		scene = Scene.Update;
		
		SingletonAudio<SoundPlayer>.instance.playBGM ("marriage", 0.00001f, true);
		
		//ゲーム管理上の必要なGUI
		GUI = new GameObject("GUI");
			
		rankList = RankingList.Instantiate(this);
			
		rankRank = RankingRank.Instantiate (this);	
		rankRule = RankingRule.Instantiate (this);
		
		rankPrize = RankingPrize.Instantiate (this);
		
		rankResult = RankingResult.Instantiate (this);	
		
		rankVoteEntry = RankingVoteEntry.Instantiate (this);	
		rankVote = RankingVote.Instantiate (this);	
		rankVoteSearchUser = RankingVoteSearchUser.Instantiate (this);		
		rankVoteConfirm = RankingVoteConfirm.Instantiate (this);		
		rankVoteResult = RankingVoteResult.Instantiate (this);		
		
			//婚姻レベルアップエフェクト
		marriageLevelUpPop = MarriageLevelUpPop.Instantiate ();

		// The short menu is shown at once, unlike the ranking screens, which wait for Update.
		shortMenu = ShortMenuMain.Instantiate ();
		shortMenu.setActive(true);
		
		// This runs last, so the loading view stays up until every screen above has been created.
		CommonFunc.Instance().destroyLoadingView();
	}
	
	private void Update ()
	{
		//シーン管理
		switch (scene){
		//画面更新
		case Scene.Update:
			// A kind with no case here activates no screen, but the state still moves to Wait.
			switch(AppFunc.Instance().getGameData().m_rankingKind){
			case RankingKind.List:
				rankList.setActive (true);
				rankList.scene = RankingList.Scene.Ranking;
				break;
			case RankingKind.Rank:
				rankRank.setActive (true);
				rankRank.scene = RankingRank.Scene.Ranking;
				break;
			case RankingKind.Rule:
				rankRule.setActive (true);
				rankRule.scene = RankingRule.Scene.Ranking;
				break;
			case RankingKind.Prize:
				rankPrize.setActive (true);
				rankPrize.scene = RankingPrize.Scene.Ranking;
				break;
			case RankingKind.Result:
				rankResult.setActive (true);
				rankResult.scene = RankingResult.Scene.Ranking;
				break;
				
			case RankingKind.Vote:
				rankVote.setActive (true);
				// Opening Vote always resets the vote kind to Entry first.
				AppFunc.Instance().getGameData().m_voteKind = VoteKind.Entry;
				rankVote.scene = RankingVote.Scene.Ranking;
				break;
			}
			scene = Scene.Wait;
			break;
		}
	}
}
