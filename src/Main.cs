/*
 * Runs one stage of a block-clearing game on an 8 by 12 grid. Start builds the board through
 * startNew, and Update maps the end of the first touch to a cell. OnClick selects a same-colour
 * group on a first tap and pops it on a second; in hammer mode it instead marks one block and
 * removes it on a second tap. PopThisBlock scores, saves scores to PlayerPrefs, drops blocks down
 * and slides columns left. CheckFailSituation then ends the stage once no group of two remains.
 * Static flags shared with HummerClick, BuyHummer and CancelAllDialog, plus
 * SynoLixBillingManager.payIsShow, gate input while dialogs are up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class Main : MonoBehaviour {
	
	AudioSource music;
	public AudioClip playPop;
	public GameObject playEndDialog;
	public GameObject gameoverDialog;
	
	//block
	public Block block_blue, block_green, block_purple, block_red, block_yellow , block_stone;
	
	//score
	public UILabel 		newScore;
	private int 		_score		= 0;
	
	/// <summary>
	/// Board cells indexed [column, row], with row 0 at the bottom; null marks an empty cell.
	/// </summary>
	private Block[,] 	_blocks;
	private bool 		_fail;
	private bool 		_renew;
	
	private bool playMusic = true;
	
	/// <summary>
	/// Grid size; the halves (4 and 6, by integer division) offset block positions around the world
	/// origin.
	/// </summary>
	private int WIDTH=8;
	private int HEIGHT=12;
	/// <summary>
	/// Extra downward shift of the board in world units, subtracted when placing blocks and added
	/// back when mapping touches.
	/// </summary>
	private int blockHeight = 70;
	public static float BLOCK_SIZE = 64f;
	
	
	public UILabel ianScore;
	
	//-------------
	public GameObject hummerNoEnuothDialog;
	/// <summary>
	/// Set by HummerClick or setNoHummer; while true, OnClick removes single blocks instead of
	/// groups.
	/// </summary>
	public static bool isUsingHummer;
	public UILabel hummerLb;
	public GameObject hummerAnim;
	
	//replace background animation
	public GameObject Spark1;
	public GameObject Spark2;
	public GameObject Spark3;
		
	//stage and target
	public UILabel stageLb;
	public UILabel targetLb;
	//第二關資訊
	public GameObject gameInfo;
	public bool gameInfoShow=false;
	//------------
	
	public static bool isClick;
	/// <summary>
	/// Resets the static flags, which keep their values across scene loads, before building the
	/// first board.
	/// </summary>
	void Start() {
		
		music = GameObject.Find("Controller").GetComponent<AudioSource>();
		String isSound = PlayerPrefs.GetString("sound");
		if(isSound == "N"){
			music.volume =0f;
		}else{
			music.volume =1f;
		}
		
		Spark1.SetActive(false); 
		Spark2.SetActive(false); 
		Spark3.SetActive(false); 
		
		Main.isUsingHummer = false;
		_fail = false;
		_renew = false;
		Main.isClick = false;
		_blocks = new Block[WIDTH, HEIGHT];
		startNew();
	}
	
	void OnGUI() {
	 if (_fail) {
		
		if (GUI.Button(new Rect(Screen.width/2-100, Screen.height/2-100, 200, 50), "Failed, no more steps :(")) {
		  _renew = true;
		}
		
	  }
	}
	
	void Update() {
		
		
		// While failed, no touch is processed; a pending _renew from the OnGUI button clears and
		// refills the board once.
		if (_fail) {
		  if (_renew) {
			
			ClearAll();	
			startNew();
			_renew = false;
		  }
		  return;
		}
		
		// User input
		if(Input.touchCount > 0) {
			Touch t = Input.GetTouch(0);
			
			Finger f;
			f = new Finger();
			f.x = t.position.x;
			f.y = t.position.y;
			
			//BEGAN
			if(t.phase==TouchPhase.Began) {
				HandleTouchBegan(f);
			}
			
			//MOVED
			if(t.phase==TouchPhase.Moved) {
				HandleTouchMoved(f);
			}
			
			//ENDED
			if(t.phase==TouchPhase.Ended) {
				HandleTouchEnded(f);
			}
			
			//CANCELED
			if(t.phase==TouchPhase.Canceled) {
				HandleTouchCanceled(f);
			}
		}
		
	}
	
	public void HandleTouchBegan(Finger f) {		
		
		
	}
	
	public void HandleTouchMoved(Finger f) {
		
	}
	
	public void HandleTouchEnded(Finger f) {		
		
		// Dialogs set payIsShow, so taps behind them never reach the board.
		if(SynoLixBillingManager.payIsShow){
			return;
		}
		
		Vector3 v = Camera.main.ScreenToWorldPoint(new Vector3(f.x, f.y));
		// Inverse of block placement. Example: world x -200 gives floor((-200 + 256) / 64) = 0,
		// and world y -300 gives floor((-300 + 384 + 70) / 64) = 2.
		int x = Mathf.FloorToInt((v.x + WIDTH/2 * BLOCK_SIZE) / BLOCK_SIZE);
		int y = Mathf.FloorToInt((v.y + HEIGHT/2 * BLOCK_SIZE + blockHeight) / BLOCK_SIZE);
		if (!gameInfoShow) {
			OnClick(x,y);
		}
	}
	
	public void HandleTouchCanceled(Finger f) {
	
	}
	
	private void OnClick(int x, int y) {
		
		if (x < 0 || y < 0 || x >= WIDTH || y >= HEIGHT) {
		  return;
		}
		
		Block clickBlock = _blocks[x, y];
		if (clickBlock == null) {
		  return;
		}
		
		if(Main.isUsingHummer){
			// With no hammers left, hammer mode ends and the not-enough dialog opens. payIsShow
			// then blocks further taps until a dialog clears it.
			int hummers = PlayerPrefs.GetInt("Hummer", 0);
			if(hummers<=0){//not enough	
				Main.isClick= false;
				Main.isUsingHummer = false;
				SynoLixBillingManager.payIsShow = true;
				HummerClick.isClick = false;
				hummerNoEnuothDialog.transform.position=	new Vector3(0, 0, 0);
				CancelAllOtherSelectedBlocks();
				return;
			}
			
			// A hammer takes two taps on one block. The first tap reaches the else branch, clears
			// other marks and sets the block to STATE_DEL. The second tap finds it marked and pops
			// it alone for 10 points, spending one hammer. Tapping a different block just moves
			// the mark, and since only one block is marked, at most one pop happens per tap.
			for (int i = 0; i < WIDTH; i++) {
		 		 for (int j = 0; j < HEIGHT; j++) {
					 if(_blocks[i, j] != null){
						 
						if (_blocks[i, j].state.Equals(Block.StateType.STATE_DEL) && _blocks[x,y].state.Equals(Block.StateType.STATE_DEL)) {
						 
						   PopThisBlock(x, y, true);
							
						  //hummer count
						  PlayerPrefs.SetInt("Hummer", hummers - 1);
						  
							Debug.Log("STATE_DEL");
			 				hummerLb.text = (hummers -1)+"";
						   break;
						}else if( i == x && j == y){
							CancelAllOtherSelectedBlocks();	
							_blocks[x,y].state = Block.StateType.STATE_DEL ; 
							Debug.Log("else STATE_DEL");
						}
					 }
				 }
			 }
			return;//not need to cancel selected block when using hammer
		}
		
		 // A normal block marks its group as selected. A block in any other state pops its group,
		 // and the end-of-stage check runs after.
		 if (clickBlock.state.Equals(Block.StateType.STATE_NORMAL)) {
			CancelAllOtherSelectedBlocks();
			SelectThisBlock(x, y);
			Debug.Log("STATE_NORMAL");
			
		  } else {
			  PopThisBlock(x, y, false);
			  CheckFailSituation();
			  Debug.Log("PopThisBlock");
		  }
	}
	
	/// <summary>
	/// Hammer toggle driven by Main.isClick. Without hammers it opens the not-enough dialog and
	/// forces the mode off, and turning the mode off also runs the end-of-stage check. Every path
	/// leaves no block selected.
	/// </summary>
	public void setNoHummer(){
 		int hummers = PlayerPrefs.GetInt("Hummer", 0);
		if(hummers <=0){
			hummerNoEnuothDialog.transform.position=	new Vector3(0, 0, 0);
			Main.isClick = false;
			
			SynoLixBillingManager.payIsShow = true;

			HummerClick.isClick = false;
			Main.isUsingHummer = false;
			CancelAllOtherSelectedBlocks();
			return;
		}
		
		if(Main.isClick){
			Main.isClick = false;
			Main.isUsingHummer = false;
			SynoLixBillingManager.payIsShow = false;
			CancelAllOtherSelectedBlocks();
			CheckFailSituation();
		}else{
			Main.isClick= true;
			Main.isUsingHummer = true;
			
		}
		CancelAllOtherSelectedBlocks(); 
	}
	
	private void CancelAllOtherSelectedBlocks() {
		for (int i = 0; i < WIDTH; i++) {
		  for (int j = 0; j < HEIGHT; j++) {
			if (_blocks[i, j] != null) {
			  _blocks[i, j].state = Block.StateType.STATE_NORMAL;
			}
		  }
		}
	}
	
	/// <summary>
	/// Marks the tapped block's whole same-colour group as selected; a stone selects only itself.
	/// </summary>
	private void SelectThisBlock(int x, int y) {
		
		List<Index> lst = GetAdjacentBlocks(x, y);
		foreach (Index @in in lst) {
			_blocks[@in.row, @in.col].state = Block.StateType.STATE_SELECTED;
		}
	}
	
	IEnumerator FinishFirst(float waitTime){
	 	yield return new WaitForSeconds(waitTime);
		Spark1.SetActive(false); 
		Spark2.SetActive(false); 
		Spark3.SetActive(false); 
		
	}
	/// <summary>
	/// Removes the group at (x, y), or with hummer the single block, then saves scores and compacts
	/// the board. A lone block without hummer changes nothing and returns before saving.
	/// </summary>
	private void PopThisBlock(int x, int y, bool hummer) {
		
		List<Index> lst = null;
		if(!hummer){
			lst = GetAdjacentBlocks(x, y);
		
			int jiesuan = 10;
			if (lst.Count >= 2) {
				music.PlayOneShot(playPop);//發出聲音
				int blockCount = lst.Count;
				// Points per block: 10 for 2 to 5 blocks, 5 for 6 to 8, 10 for 9 to 11 and 20 for 12
				// or more. For example, 4 blocks give 40 points and 7 blocks give 35.
				if (blockCount >= 12) {
					jiesuan = 20;
				} else if (blockCount >= 9) {
					jiesuan = 10;
				} else if (blockCount >= 6) {
					jiesuan = 5;
				}
				_score += jiesuan * lst.Count;
				
				// Holds for every group of two or more, since jiesuan is positive, so each pop
				// shows one random spark.
				if(jiesuan <(jiesuan*lst.Count)){
					 										
					// Range(int,int) excludes the upper bound, so 3 reaches all three sparks.
					int spark = UnityEngine.Random.Range(0,3);
					if(spark == 0){
						Spark1.SetActive(true); 
					}else if(spark ==1){
						Spark2.SetActive(true); 
					}else{
						Spark3.SetActive(true); 
					}
					
	 				// Restarting by name means sparks stay lit 0.3 seconds after the latest pop.
	 				StopCoroutine("FinishFirst");
					StartCoroutine("FinishFirst", 0.3f);
				}
				
				foreach (Index @in in lst) {
					Destroy(_blocks[@in.row, @in.col].gameObject);
					_blocks[@in.row, @in.col] = null;
				}
			}
			
			if (lst.Count <= 1) {
				return;
			}
		}else{
			Destroy(_blocks[x, y].gameObject);
			_blocks[x, y] = null;
			_score += 10 ;
		}
		
		ianScore.text = _score + "";
		//save current score
		PlayerPrefs.SetInt("play_score", _score);
		
		// Best score is kept per mode: fbscore when state is fb, score otherwise.
		if(PlayerPrefs.GetString("state") == "fb"){
			int fb = PlayerPrefs.GetInt("fbscore", 0);
			if(fb <_score){//save best fb score
				PlayerPrefs.SetInt("fbscore", _score);
			}
		}else{
			int normal = PlayerPrefs.GetInt("score", 0);
			if( normal<_score){//save best score
				PlayerPrefs.SetInt("score", _score);
			}
		}
		
		
		// Gravity pass: for each column from the bottom up, an empty cell takes the nearest block
		// above it, which is tweened down over one second. Example: with blocks at rows 0 and 3,
		// row 1 is filled from row 3. Once nothing is left above an empty cell, that column is
		// done.
		bool in_wait_fill = false;
		
		for (int col = 0; col < WIDTH; col++) {	
			for (int row = 0; row < HEIGHT; row++) {
			
				if (_blocks[col, row] != null) {
					continue;
				}

				int row_2 = row + 1;	
				
				while (row_2 < HEIGHT && _blocks[col, row_2] == null) {
					++row_2;
				}
				
				if (row_2 == HEIGHT) {
					break;
				}
				
				float newX = Main.BLOCK_SIZE * col - WIDTH/2 * BLOCK_SIZE ;
				float newY = Main.BLOCK_SIZE * row  - HEIGHT/2 * BLOCK_SIZE-blockHeight;
				
				
				_blocks[col, row] = _blocks[col, row_2];
				_blocks[col, row_2] = null;
	
				iTween.MoveTo (_blocks[col,row].gameObject , new Vector3( newX , newY, 0) , 1 ) ;
				in_wait_fill = true;
			}
		}
		
		// Column pass: after gravity, a column is empty exactly when its bottom cell is. Each
		// empty column pulls in the next non-empty column to its right, shifting every row left.
		for (int col = 0; col < WIDTH; col++) {
			if (_blocks[col, 0] != null) {
			  continue;
			}
			
			int col_2 = col + 1;	
			while (col_2 < WIDTH && _blocks[col_2, 0] == null) {
			  ++col_2;
			}
			
			if (col_2 == WIDTH) {	
			  break;
			}
			
			for (int row = 0; row < HEIGHT; row++) {
				
			  _blocks[col, row] = _blocks[col_2, row];
			  _blocks[col_2, row] = null;
			  
			  if (_blocks[col, row] != null) {
			  	float newX = Main.BLOCK_SIZE * col - WIDTH/2 * BLOCK_SIZE ; 
				Hashtable arguments = new Hashtable ();
			   	arguments.Add ("x" , newX ); 
				arguments.Add ("time" , 1) ; 
				// When the gravity pass moved blocks, the sideways move waits one second so it
				// starts after the drop ends.
				if(in_wait_fill){
					arguments.Add ("delay" , 1) ; 
				} 
				 iTween.MoveTo (_blocks[col,row].gameObject , arguments) ;
			  }
			}
		  }
	}
	
	private Index[] GetNeighbours(Index current) {
		  return  new Index[] {
				  new Index(current.row-1, current.col),
				  new Index(current.row, current.col+1),
				  new Index(current.row+1, current.col),
				  new Index(current.row, current.col-1),
		  };
	}
	
	private Block GetRandomBlock() {
		// Range(0, 5) yields 0 to 4, so the five colours are equally likely, and stones never come
		// from here.
		int _val = UnityEngine.Random.Range(0, 5);
		switch (_val) {
		  case 0:
			return block_blue;
		  case 1:
			return block_green;
		  case 2:
			return block_purple;
		  case 3:
			return block_red;
		  default:
			return block_yellow ;
		}
	}
	
	/// <summary>
	/// Breadth-first flood fill from (x, y) over cells of the same colour. Index(x, y) stores x in
	/// row and y in col, which is why row is checked against WIDTH. Cells are marked when queued,
	/// so each appears once. A stone returns only its own cell.
	/// </summary>
	private List<Index> GetAdjacentBlocks(int x, int y) {
		
		bool[,] visited_indexes = new bool[WIDTH, HEIGHT];
		
		for (int col = 0; col < WIDTH; col++) {
		  for (int row = 0; row < HEIGHT; row++) {
			visited_indexes[col, row] = false;
		  }
		}
		
		Block clickBlock = _blocks[x, y];
		List<Index> path = new List<Index>();
		List<Index> frontier = new List<Index>();
		Index start = new Index(x, y);
		frontier.Add(start);
		visited_indexes[start.row, start.col] = true;
		
		while (frontier.Count != 0) {
		  Index current = frontier[0];
		  frontier.RemoveAt(0);
		  path.Add(current);
		  
		  Index[] neighbours = GetNeighbours(current);
		  
		  foreach (Index n in neighbours) {
			if (n.row >= 0 && n.row < WIDTH && n.col >= 0 && n.col < HEIGHT && !visited_indexes[n.row, n.col] && _blocks[n.row, n.col] != null && _blocks[n.row, n.col].colorType.Equals(clickBlock.colorType)
				&& clickBlock.colorType != ColorType.COLOR_STONE /* 不可更動 */) {
				
			  frontier.Add(n);
			  visited_indexes[n.row, n.col] = true;
			  
			}
			
		  }
		}
		return path;
	}
	
	private void CheckFailSituation() {
		bool[,] visitedIndexes = new bool[WIDTH, HEIGHT];
		for (int i = 0; i < WIDTH; i++) {
		  for (int j = 0; j < HEIGHT; j++) {
			visitedIndexes[i, j] = false;
		  }
		}
		
		// Each unvisited block starts a new group, and its whole group is marked visited.
		int numberOfUniqueGroups = 0;
		for (int x = 0; x < WIDTH; x++) {
		  for (int j = 0; j < HEIGHT; j++) {
			if (!visitedIndexes[x, j] && _blocks[x, j] != null) {
			  numberOfUniqueGroups++;
			  List<Index> lst = GetAdjacentBlocks(x, j);
			  foreach (Index _in in lst) {
				visitedIndexes[_in.row, _in.col] = true;
			  }
			}
		  }
		}
		
		int totalBlocks = 0;
		for (int i = 0; i < WIDTH; i++) {
		  for (int j = 0; j < HEIGHT; j++) {
			if (_blocks[i, j] != null) {
			  totalBlocks++;
			}
		  }
		}
		
		// Equal counts mean every group is a single block, so no move remains; stones always count
		// alone. An empty board also matches, 0 against 0.
		if (numberOfUniqueGroups == totalBlocks) {
			Main.isClick = false;
			SynoLixBillingManager.payIsShow = true;
			HummerClick.isClick = false;
			Main.isUsingHummer = false;
			
			// Stage and target advance using the old stage. Example: stage 2 with target 1200
			// becomes stage 3 with target 1900, adding 500 + 2 * 100.
			int stage = PlayerPrefs.GetInt("stage");
			PlayerPrefs.SetInt("stage", stage + 1);
			Debug.Log("stage== "+PlayerPrefs.GetInt("stage"));
			
			//update target
			int target = PlayerPrefs.GetInt("target");
			//updata next target
			PlayerPrefs.SetInt("target", PlayerPrefs.GetInt("target") + (500 + (stage *100)));
			
			// Parses the on-screen label, so it throws if ianScore holds anything other than an
			// integer.
			int currentScore = int.Parse(ianScore.text );
			
			// PopThisBlock has already saved this score as the best, so an equal best is posted.
			if(PlayerPrefs.GetInt("fbscore")<=currentScore &&  PlayerPrefs.GetString("state") == "fb" ){
			   	PlayerPrefs.SetInt("fbscore", currentScore);
				StartCoroutine(IPostScore(""));
			}else if(  PlayerPrefs.GetInt("score")<=currentScore){
			   	PlayerPrefs.SetInt("score", currentScore);
				StartCoroutine(IPostScore(""));
			}
			
			// The score is compared with the target read before the update: below it shows game
			// over, otherwise the stage-end dialog.
			if(currentScore < target){
				gameoverDialog.transform.position = new Vector3(0, 0, 0);
			}else{
				playEndDialog.transform.position = new Vector3(0, 0, 0);
			}
			
		}
	}
	
	
	
	private void ClearAll() {
		
		for (int col = 0; col < WIDTH; col++) {
		  for (int row = 0; row < HEIGHT; row++) {
			if (_blocks[col, row] != null) {
			  Destroy(_blocks[col, row].gameObject);
			  _blocks[col, row] = null;
			}
		  }
		}
	}
	
	private void startNew() {
 
		//first game when stage = 1 no stone
		int stage = PlayerPrefs.GetInt("stage");
	
		//random stone
		int count =0;
		// Each cell has a one-in-ten chance of a stone, capped at twice the stage, and stage 1
		// gets none. A missing stage key reads 0, so that gives no stones either. Example: stage 3
		// allows up to 6.
		int maxStone =stage *2;

		for (int col = 0; col < WIDTH; col++) {
		  for (int row = 0; row < HEIGHT; row++) {
			float x = Main.BLOCK_SIZE * col - WIDTH/2 * BLOCK_SIZE ;
			float y = Main.BLOCK_SIZE * row - HEIGHT/2 * BLOCK_SIZE -blockHeight;

			//create block stone
			Block block = GetRandomBlock();
			if(stage != 1 && UnityEngine.Random.Range(0,10) ==8 && maxStone >count){
				block = block_stone;
				count ++;
			}

			Block blockInstance = Instantiate(block, new Vector3(x, y, 0), Quaternion.identity) as Block;
			_blocks[col,row] = blockInstance;
		  }
		}
 
		//get current score
		_score = PlayerPrefs.GetInt("play_score", 0);
		ianScore.text = _score+"";
		
		targetLb.text = PlayerPrefs.GetInt("target")+"";
		_fail = false;
		//get current stage
		stageLb.text = PlayerPrefs.GetInt("stage", 1)+"";
		
		
		//史萊姆怪出現於第二關
		if(stage ==2 &&PlayerPrefs.GetInt("showStage2Info",0) ==0){
			// The stage-two info shows once because showStage2Info is set nonzero, and taps are
			// ignored until hideGameInfoDialog runs.
			gameInfo.SetActive(true);
			gameInfoShow = true;
			PlayerPrefs.SetInt("showStage2Info",999);
		}
		
		Debug.Log(" stageLb.text stage== "+PlayerPrefs.GetInt("stage"));
	}
	IEnumerator IPostScore(string go){
		WWW postRequest = null;          
		WWWForm form=new WWWForm();		
		if(PlayerPrefs.GetString("state") == "fb"){
	    	form.AddField("device_id",        		PlayerPrefs.GetString("device_id")  );
		 	form.AddField("token",    				PlayerPrefs.GetString("fbtoken")    ); 
     	 	form.AddField("score",    				PlayerPrefs.GetInt("fbscore")+"" ); 
			Debug.Log("IPostScore fbscore== "+PlayerPrefs.GetInt("fbscore"));
		}else{
			form.AddField("device_id",        		PlayerPrefs.GetString("device_id")  );
	     	form.AddField("token",    				PlayerPrefs.GetString("token")      ); 
	     	form.AddField("score",    				PlayerPrefs.GetInt("score")+""  ); 
			Debug.Log("IPostScore score== "+PlayerPrefs.GetInt("score"));
			
		}
		
        
		postRequest = new WWW("https://scores.example/user/score", form); 
		yield return postRequest; 
		if (postRequest.error != null) {
	    	Debug.Log(" error "+postRequest.error); 
			yield return null;  
	    }else{	
  			Debug.Log("IPostScore OK "+postRequest.text); 
		   	string[] parts = postRequest.text.Split(new string[] { "/*****/" }, StringSplitOptions.None);
			Debug.Log("IGetName OK "+ parts[1]);
			
			var N = SimpleJSON.JSONNode.Parse(parts[1]);
			Debug.Log("IGetName "+N.ToString());
			
			string error= N["error"];
			string gamename = N["gamename"];
			if(error =="0"){
				Debug.Log("IPostScore connect OK ");
			}else{
				Debug.Log("IPostScore connect fail ");
			}
		}
	}
	
	//關閉第二關資訊
	public void hideGameInfoDialog(){
		// Closing the panel lets HandleTouchEnded pass taps to the board again.
		gameInfo.SetActive(false);
		gameInfoShow = false;//可以點更新
	}
}
