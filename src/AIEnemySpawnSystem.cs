/*
 * Times the appear and disappear cycle of an AIEnemyBehaviour. While hidden it counts toward a
 * spawn delay and then activates the enemy; while visible it counts a lifetime and hides the enemy
 * again, restarting that count on each frame when canDisappear is false. Init must run first, from
 * AIEnemyBehaviour.Start, to set both flags and apply the starting state; Update is then called
 * once per frame.
 */
using UnityEngine;

[System.Serializable]
public class AIEnemySpawnSystem
{
    public float timeToNextSpawn = 15;
    public float timeOfLife = 15;
    public float timeBeforeFirstSpawn = 20;
    public bool canDisappear { get; set; }
    public bool canReappear { get; set; }
    /// <summary>
    /// Read by AIEnemyBehaviour to gate its attack, presence and sound logic, so those run only
    /// while the enemy is shown.
    /// </summary>
    public bool isVisible { get { return _isVisible; } }

    public StartingState startingState;
	
	private bool _isVisible;
    private float _timeDeltaNextSpawn;
    private float _timeDeltaLife;
    /// <summary>
    /// Chooses which delay applies: timeBeforeFirstSpawn before the first appearance from a hidden
    /// start, timeToNextSpawn after that.
    /// </summary>
    private bool _firstSpawn;
    public enum StartingState
    {
        Hidden,
        Visible
    }

    public void Init(AIEnemyBehaviour aiEnemyBehaviour)
    {
        canDisappear = true;
        canReappear = true;
        switch (startingState)
        {
            case StartingState.Hidden:
                aiEnemyBehaviour.SetEnemyActive(false);
                _firstSpawn = true;
				_isVisible = false;
                break;
            case StartingState.Visible:
                aiEnemyBehaviour.SetEnemyActive(true);
                _isVisible = true;
                _firstSpawn = false;
                break;
        }
    }

    //Runs at Update
    public void Update(AIEnemyBehaviour aiEnemyBehaviour)
    {
        if (!_isVisible)
        {
            // With the defaults and a hidden start, the enemy appears once the counter exceeds 20
            // seconds. The counter is zeroed only when the enemy hides, so every later spawn needs
            // more than 15 seconds.
            if ((_firstSpawn && _timeDeltaNextSpawn > timeBeforeFirstSpawn) || (!_firstSpawn && _timeDeltaNextSpawn > timeToNextSpawn))
            {
                if (_firstSpawn)
                {
                    _firstSpawn = false;
                }
                aiEnemyBehaviour.SetEnemyActive(true);
                _isVisible = true;
                _timeDeltaLife = 0;
            }
            else
            {
                _timeDeltaNextSpawn += Time.deltaTime;
            }
        }
        else
        {
            if (canDisappear)
            {
                if (_timeDeltaLife > timeOfLife)
                {
                    aiEnemyBehaviour.SetEnemyActive(false);
                    _isVisible = false;
                    _timeDeltaNextSpawn = 0;
                }
                else
                {
                    _timeDeltaLife += Time.deltaTime;
                }
            }
            else
            {
                // Zeroing rather than pausing means a full timeOfLife must pass again after the
                // enemy stops being close.
                _timeDeltaLife = 0;
            }
        }
    }
}
