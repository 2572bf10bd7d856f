using UnityEngine;

/// <summary>
/// Drops the level's blocks into place one after another and starts control once the last has
/// landed; on exit sends every block away.
/// </summary>
public class BlockDropper : MonoBehaviour {

	public GameBlock[] blocks;
	public LevelHandler level;
	public float dropDelay = 0.1f;
	int nextBlock;
	float timer;
	bool dropping;

	public void init()
	{
		foreach(GameBlock block in blocks)
		{
			block.init();
		}
		nextBlock = 0;
		timer = 0;
		dropping = true;
	}

	public void exit()
	{
		// A drop still under way stops here.
		dropping = false;
		foreach(GameBlock block in blocks)
		{
			block.exit();
		}
	}

	// Update is called once per frame
	void Update () {
		if(dropping)
		{
			if(nextBlock < blocks.Length)
			{
				if(timer <= 0)
				{
					blocks[nextBlock].startDrop();
					nextBlock++;
					timer = dropDelay;
				}
				else
				{
					timer -= Time.deltaTime;
				}
			}
			else if(landed())
			{
				dropping = false;
				level.controlStarted();
			}
		}
	}

	// A block disables itself once it has landed.
	bool landed()
	{
		foreach(GameBlock block in blocks)
		{
			if(block.enabled)
			{
				return false;
			}
		}
		return true;
	}
}
