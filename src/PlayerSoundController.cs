/*
 * Drives the player's sound effects: footsteps chosen by the block under the player, background
 * and morning ambience, water splashes and dives, and occasional jump sounds. Every playback
 * checks the GameSettings found by the Settings tag in Awake. Two coroutines started in Awake run
 * for the object's life. One picks background clips, and the other stops them within about a
 * second after the settings turn them off. Footsteps come from the camera bob callback, and the
 * water, jump and morning methods each respond to a single event.
 */
using UnityEngine;
using System.Collections;

public class PlayerSoundController : MonoBehaviour
{
    public float audioStepLength = 0.3f;
    public float backgroundLength = 300;
    public TerrainLoader terrain;

    /// <summary>
    /// Holds one clip pool per surface material. A pool may be empty, and an empty pool simply
    /// plays no step for that material.
    /// </summary>
    [System.Serializable]
    public class WalkSounds
    {
        public AudioClip[] grassStep;
        public AudioClip[] dirtStep;
        public AudioClip[] stoneStep;
        public AudioClip[] sandStep;
        public AudioClip[] woodStep;
        public AudioClip[] snowStep;
        public AudioClip[] glassStep;
        public AudioClip[] iceStep;
        public AudioClip[] ironStep;
        public AudioClip[] climbStep;
    }

    public CharacterMotor motor;
    public CameraEffect cameraEffect;
    public WalkSounds walkSounds;
    public AudioClip jumpSound;
    public AudioSource walkSoundsSource;
    public AudioClip[] backgroundSounds;
    public GameObject backgroundSoundsSource;
    public AudioClip[] morningSounds;
    public GameObject morningSoundsSource;
    public GameObject waterSoundsSource;
    public GameObject waterSplashSoundSource;
    public GameObject torch;
    GameSettings settings;
    GameObject player;
    void Awake()
    {
        settings = GameObject.FindGameObjectWithTag("Settings").GetComponent<GameSettings>();
        StartCoroutine(BackgroundSounds());
        StartCoroutine(BackgroundSoundsSettingsCheck());
        player = gameObject;
    }

    void Update(){
        // Reassigned every frame and fired on each head-bob step, the callback looks up the block
        // directly beneath the player's feet and plays one random clip from the pool that matches
        // that block's dig sound.
        cameraEffect.BobStepCallback = delegate {
            Blocksters.Terrain.chunk.IWorld world = terrain.world;
            Vector3 voxelPos = player.transform.position;
            // Flooring maps the position to the voxel that contains it, so x = -0.3 gives -1, not
            // 0. The block one below voxelY is the one being stood on.
            int voxelX = Mathf.FloorToInt(voxelPos.x);
            int voxelY = Mathf.FloorToInt(voxelPos.y);
            int voxelZ = Mathf.FloorToInt(voxelPos.z);
            Blocksters.Terrain.chunk.BlockType block = world[voxelX, voxelY - 1, voxelZ].type;
            // Only solid or diggable blocks under a grounded player produce footsteps. Otherwise a
            // player who is climbing and not grounded gets a climb clip instead.
            if (settings.enableSound && motor.grounded && (block.solid || block.diggable))
            {
                if (block.digSound == Blocksters.Terrain.chunk.BlockType.DigSound.Grass
                    && walkSounds.grassStep.Length > 0)
                {
                    // With int bounds, Random.Range excludes the upper bound, so a pool of 4 clips
                    // yields indices 0 to 3.
                    walkSoundsSource.PlayOneShot(walkSounds.grassStep[Random.Range(0, walkSounds.grassStep.Length)]);
                }
                if (block.digSound == Blocksters.Terrain.chunk.BlockType.DigSound.Dirt 
                    && walkSounds.dirtStep.Length > 0)
                {
                    walkSoundsSource.PlayOneShot(walkSounds.dirtStep[Random.Range(0, walkSounds.dirtStep.Length)]);
                }
                else if (block.digSound == Blocksters.Terrain.chunk.BlockType.DigSound.Stone 
                    && walkSounds.stoneStep.Length > 0)
                {
                    walkSoundsSource.PlayOneShot(walkSounds.stoneStep[Random.Range(0, walkSounds.stoneStep.Length)]);
                }
                else if (block.digSound == Blocksters.Terrain.chunk.BlockType.DigSound.Sand 
                    && walkSounds.sandStep.Length > 0)
                {
                    walkSoundsSource.PlayOneShot(walkSounds.sandStep[Random.Range(0, walkSounds.sandStep.Length)]);
                }
                else if (block.digSound == Blocksters.Terrain.chunk.BlockType.DigSound.Wood 
                    && walkSounds.woodStep.Length > 0)
                {
                    walkSoundsSource.PlayOneShot(walkSounds.woodStep[Random.Range(0, walkSounds.woodStep.Length)]);
                }
                else if (block.digSound == Blocksters.Terrain.chunk.BlockType.DigSound.Snow 
                    && walkSounds.snowStep.Length > 0)
                {
                    walkSoundsSource.PlayOneShot(walkSounds.snowStep[Random.Range(0, walkSounds.snowStep.Length)]);
                }
                else if (block.digSound == Blocksters.Terrain.chunk.BlockType.DigSound.Glass 
                    && walkSounds.glassStep.Length > 0)
                {
                    walkSoundsSource.PlayOneShot(walkSounds.glassStep[Random.Range(0, walkSounds.glassStep.Length)]);
                }
                else if (block.digSound == Blocksters.Terrain.chunk.BlockType.DigSound.Ice 
                    && walkSounds.iceStep.Length > 0)
                {
                    walkSoundsSource.PlayOneShot(walkSounds.iceStep[Random.Range(0, walkSounds.iceStep.Length)]);
                }
                else if (block.digSound == Blocksters.Terrain.chunk.BlockType.DigSound.Iron 
                    && walkSounds.ironStep.Length > 0)
                {
                    walkSoundsSource.PlayOneShot(walkSounds.ironStep[Random.Range(0, walkSounds.ironStep.Length)]);
                }
            }
            else if (settings.enableSound && !motor.grounded && motor.climb.climb
                     && walkSounds.climbStep.Length > 0)
            {
                walkSoundsSource.PlayOneShot(walkSounds.climbStep[Random.Range(0, walkSounds.climbStep.Length)]);
            }
        };
    }
    
    /// <summary>
    /// Polls once a second, so turning off sound or background sound stops a background clip that
    /// is already playing instead of letting it run to the end.
    /// </summary>
    IEnumerator BackgroundSoundsSettingsCheck()
    {
        while (true)
        {
            if (!settings.enableSound || !settings.enableBackSound)
            {
                backgroundSoundsSource.audio.Stop();
            }
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator BackgroundSounds()
    {
        while (true)
        {
            // The first clip comes 20 seconds after start. Later clips follow random gaps of 200
            // to 399 whole seconds, since integer Random.Range excludes 400.
            yield return new WaitForSeconds(20);
            if (settings.enableSound && settings.enableBackSound)
            {
                backgroundSoundsSource.audio.clip = backgroundSounds[Random.Range(0, backgroundSounds.Length)];
                backgroundSoundsSource.audio.Play();
            }
            yield return new WaitForSeconds(Random.Range(200, 400));
        }
    }

    IEnumerator MorningSoundsStart()
    {
        // Picks a random morning clip. The wait after Play only holds the coroutine open and does
        // not delay playback.
        morningSoundsSource.audio.clip = morningSounds[Random.Range(0, morningSounds.Length)];
        morningSoundsSource.audio.Play();
        yield return new WaitForSeconds(5);
    }

    void MorningSounds()
    {
        // Only the general sound flag is checked here; the background sound flag does not affect
        // morning ambience.
        if (settings.enableSound)
        {
            StartCoroutine(MorningSoundsStart());
        }
    }

    void OnEnterWater()
    {
        // The splash plays only while the water loop started by OnWaterDive is silent.
        if(settings.enableSound && !waterSoundsSource.audio.isPlaying)
        {
            waterSplashSoundSource.audio.Play();
        }
        // DontRequireReceiver means the message is simply ignored if nothing on the torch handles
        // EndTorch.
        torch.SendMessage("EndTorch", SendMessageOptions.DontRequireReceiver);
    }

    void OnLeaveWater()
    {
        // Stops both water sources regardless of the sound setting, so leaving water silences them
        // even if sound was switched off while swimming.
        waterSoundsSource.audio.Stop();
        waterSplashSoundSource.audio.Stop();
        torch.SendMessage("StartTorch", SendMessageOptions.DontRequireReceiver);
    }

    void OnWaterSurface()
    {
        if (settings.enableSound)
        {
            waterSoundsSource.audio.Stop();
        }
    }

    void OnWaterDive()
    {
        if (settings.enableSound)
        {
            waterSoundsSource.audio.Play();
        }
    }

    void OnJumped()
    {
        // The range is 0 to 4, so when the other conditions hold, a jump sound plays on about one
        // jump in five.
        int rand = Random.Range(0, 5);
        // Both the walk and water sources must be idle, so a jump never cuts off a footstep or the
        // underwater loop.
        if (settings.enableSound
            && !walkSoundsSource.audio.isPlaying
            && !waterSoundsSource.audio.isPlaying
            && rand == 0)
        {
            walkSoundsSource.audio.clip = jumpSound;
            walkSoundsSource.audio.Play();
        }
    }
}
