/*
 * Moves a row of blocks down the screen each time MyUpdate is called, and recycles it above the
 * highest row once it falls below y -6.8. On recycling, ReloadLine takes the next pattern from
 * GameManager and fills in the row's blocks. The type setter picks which child group, four or five
 * blocks, is shown and used. Power-ups are placed above the row on every sixth row index.
 * BlockLinePattern and BlockNumberAndColor hold the data a pattern supplies.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockLine : MonoBehaviour {

	private BlockType _type;
	public GameObject fourBlock,fiveBLock;
	public Powerup damagePowerup, speedPowerup, doubleFirePowerup;
	public List<Block> blocksOfThisLine;
	public List<Block> fourBlockLine;
	public List<Block> fiveBlockLine;
	float speed = 2.9f;
	 BlockLinePattern pattern;

	public BlockType type{
		get{
			return this._type;
		}
		// Any other type value leaves both groups, and blocksOfThisLine, as they were.
		set{
			this._type = value;
			if(this._type == BlockType.fourBlock){
				fourBlock.SetActive (true);
				fiveBLock.SetActive (false);
				blocksOfThisLine = fourBlockLine;
			}else if(this._type == BlockType.fiveBlock){
				fourBlock.SetActive (false);
				fiveBLock.SetActive (true);
				blocksOfThisLine = fiveBlockLine;
			}
		}
	}

	void Awake(){
		// The no-argument GetComponentsInChildren finds only active objects, so both groups must
		// be active when Awake runs.
		fourBlockLine.AddRange (fourBlock.GetComponentsInChildren<Block> ());
		fiveBlockLine.AddRange (fiveBLock.GetComponentsInChildren<Block> ());
	}


	public void MyUpdate(){
		if (transform.position.y < -6.8f) {
			
			// The highest Y is read before ReloadLine, which overwrites distanceYbetweenLines. The
			// new position therefore uses the new pattern's spacing: highest row at 10 with
			// spacing 3 places this row at 13.
			float hieghestLineY = GameManager.instance.getHieghestBlockLineYValue ();
			ReloadLine ();
			transform.position = new Vector3 (0, GameManager.instance.distanceYbetweenLines + hieghestLineY, 0);

			// pattern is null until ReloadLine has run once.
			if (pattern != null && pattern.rowIndex % 6 == 0) {
				getNextPowerupToTheMap ();
			}

		} else {
			// The CameraBackAnim coroutine is started again on every frame this condition holds.
			if (type == BlockType.fiveBlock && GameManager.instance.cameraIsNarrow) {
				if (transform.position.y < 6.2f)
					GameManager.instance.StartCoroutine ("CameraBackAnim");
			}
			// The row moves 2.9 units per second, whatever the frame rate.
			transform.position -= new Vector3(0 , speed  * Time.deltaTime , 0);
		}

	}

	public void ReloadLine(){
		pattern = GameManager.instance.GetNextPattern ();
		GameManager.instance.distanceYbetweenLines = pattern.distanceYbetweenLines;
		type = pattern.type;

		// pattern.blockValues is read by block position, so it needs at least as many entries as
		// the active group has blocks. Color is an index into UImanager.instance.blockColors.
		for (int i = 0; i < blocksOfThisLine.Count; i++) {
			BlockNumberAndColor numberAndColor = pattern.blockValues [i];
			blocksOfThisLine [i].SetBlock (numberAndColor.Value , UImanager.instance.blockColors[numberAndColor.Color]);
			blocksOfThisLine [i].isActive = true;
			blocksOfThisLine [i].gameObject.SetActive (true);
		}

		// The scene's six lines lay out row 6 when a run starts, so MyUpdate's modulo check, which
		// would request a second power-up for it, first meets row 12.
		if (pattern.rowIndex == 6){	// start of game
			getNextPowerupToTheMap ();
		}
	}


	private void getNextPowerupToTheMap(){
		PowerupType nextPowerup = BlockPatternManager.instance.getNextPowerup ();

		if (nextPowerup.Equals (PowerupType.SPEED)) {
			// The power-up is placed 30–60% of the row spacing above the row, so a spacing of 3
			// gives 0.9 to 1.8 units. Power-up types not listed here place nothing.
			speedPowerup.transform.position = this.transform.position + new Vector3 (0, GameManager.instance.distanceYbetweenLines * Random.Range (0.3f, 0.6f), 0);
			speedPowerup.setState (true);
		} else if (nextPowerup.Equals (PowerupType.DOUBLEFIRE)) {
			doubleFirePowerup.transform.position = this.transform.position + new Vector3 (0, GameManager.instance.distanceYbetweenLines * Random.Range (0.3f, 0.6f), 0);
			doubleFirePowerup.setState (true);
		} else if (nextPowerup.Equals (PowerupType.DOUBLEDAMAGE)) {
			damagePowerup.transform.position = this.transform.position + new Vector3 (0, GameManager.instance.distanceYbetweenLines * Random.Range (0.3f, 0.6f), 0);
			damagePowerup.setState (true);
		}
	}
}


public class BlockLinePattern{
	public int rowIndex;
	public BlockType type;
	public List<BlockNumberAndColor> blockValues;
	public float distanceYbetweenLines;
	public BlockLinePattern (){
		blockValues = new List<BlockNumberAndColor> ();
	}
}

public class BlockNumberAndColor{
	private int value;
	private int color;

	public BlockNumberAndColor(int value,int color){
		this.value = value;
		this.color = color;
	}
	public int Value{ 
		get { return value; }
		set { this.value = value; }
	}

	public int Color{ 
		get{ return color;}
		set{ color = value;}
	}

}
