/*
 * Finds the block a ray points at and breaks it after the ray has been held on it long enough,
 * then drops its loot, plays its dig sound and spawns particles. The private Firing, Looking and
 * Releasing methods are reached only by messages of those names. Firing waits out selectorTimer,
 * then HitBlocks picks the nearest diggable cell within reach and moves this object onto it, and
 * BreakBlock turns the elapsed time into break progress. Looking and Releasing clear progress
 * through UnbreakBlock. Subclasses change behaviour by overriding ContinueRay, CanDig,
 * GetReplacementBlock, DestroyBlock and PlaySound.
 */
using System.Collections.Generic;
using UnityEngine;

using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class Digger : MonoBehaviour
{

    public const int DoorLayer = 29;

    /// <summary>
    /// PlaySound returns at once on an empty array; otherwise it reads indices 0 to 9, one per dig
    /// sound kind in the order of its checks, so a non-empty array needs ten entries.
    /// </summary>
    public AudioClip[] digSounds;
    public TerrainLoader terrain;
    /// <summary>
    /// When true, each completed break calls inventoryCollector.Consume once.
    /// </summary>
    public bool canConsume = false;
    public Material selectorMaterial;

    /// <summary>
    /// Multiplied with the block's strength and skills.digSpeed when HitBlocks selects a new block.
    /// </summary>
    public float diggerPower = 1f;
    /// <summary>
    /// Compared squared against the squared distance from the ray origin to a cell's centre, so 10
    /// allows up to 100.
    /// </summary>
    public int reach = 10;

    /// <summary>
    /// Time.time at which the current hold began; it is set only while breaking is false, so it
    /// restarts only after HitBlocks or UnbreakBlock clears breaking.
    /// </summary>
    double breakstart = 0;
    protected bool breaking = false;
    /// <summary>
    /// Set once a block has been destroyed, so the same hold cannot destroy again while percentage
    /// stays above 1.
    /// </summary>
    private bool broken = false;
	
    public GameObject handTool;
    private GameSettings settings;
    public GameObject particleEffect;

    public InventoryCollector inventoryCollector;

    public bool hilightSelected = false;
    public Cooldown indicator = null;
    public string iconName;

    /// <summary>
    /// Seconds of continuous Firing before selection and breaking begin; Looking, Releasing and
    /// UnbreakBlock put selectorTimer back to it.
    /// </summary>
    public float activateTime = 0.3f;
    float selectorTimer = 0.3f;
    /// <summary>
    /// Cell chosen by HitBlocks; BreakBlock replaces the block at these coordinates.
    /// </summary>
    protected Vector3i selected {get; set;}

    SkillsModifier skills;
    /// <summary>
    /// Seconds needed for a full break, recomputed per selected block; in Survival mode BreakBlock
    /// uses 0.5 locally and leaves this field as it is.
    /// </summary>
    public float breakrate = 0.5f;

    /// <summary>
    /// Looks the settings and skills components up again on every enable, then clears any break
    /// progress so the digger starts idle with the full activation delay.
    /// </summary>
    void OnEnable()
    {
        skills = GameObject.FindWithTag("Tools").GetComponent<SkillsModifier>();
        settings = GameObject.Find("InventoryScript").GetComponent<GameSettings>();

        if (handTool != null)
        {
            handTool.SetActiveRecursively(true);
            handTool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
            handTool.BroadcastMessage("AssignDigger", gameObject, SendMessageOptions.DontRequireReceiver);
        }

        UnbreakBlock();
    }

    void OnDisable()
    {
        if(handTool != null)
            handTool.BroadcastMessage("Disable", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Break progress: 0 at the start of a hold and 1 at the break time; only a value above 1
    /// destroys the block.
    /// </summary>
    public float percentage = 0;
    /// <summary>
    /// Writes the clamped progress into all four channels of the shader colour "_BreakLevel"; for
    /// example 1.4 becomes 1 and -0.2 becomes 0.
    /// </summary>
    protected void SetBreakLevel(float percent)
    {
        percent = Mathf.Clamp(percent, 0f, 1f);
        selectorMaterial.SetColor("_BreakLevel",
                                   new Color(percent, percent, percent, percent));
    }

    /// <summary>
    /// Drops each stored stack with a positive count at the chest's cell, then deletes the chest
    /// record; an empty chest is only deleted.
    /// </summary>
    protected void DropLootFromSafe(Vector3i currentBlock)
    {
        List<Blocksters.Terrain.LootItem> items = terrain.world.GetChestContent(currentBlock);

        foreach(Blocksters.Terrain.LootItem i in items){
            if(i.count > 0)
                inventoryCollector.DropLoot(currentBlock, i.name, i.data, i.count, true);
        }
        
        terrain.world.DeleteChest(currentBlock);
    }

    protected virtual void PlaySound(Block block)
    {
        if (digSounds.Length == 0) return;

        BlockType type = block.type;

        if (type.digSound == BlockType.DigSound.Dirt)
        {
            gameObject.audio.clip = digSounds[0];
        }
        else if (type.digSound == BlockType.DigSound.Farmer)
        {
            gameObject.audio.clip = digSounds[1];
        }
        else if (type.digSound == BlockType.DigSound.Gravel)
        {
            gameObject.audio.clip = digSounds[2];
        }
        else if (type.digSound == BlockType.DigSound.Jungle)
        {
            gameObject.audio.clip = digSounds[3];
        }
        else if (type.digSound == BlockType.DigSound.Rock)
        {
            gameObject.audio.clip = digSounds[4];
        }
        else if (type.digSound == BlockType.DigSound.Rockier)
        {
            gameObject.audio.clip = digSounds[5];
        }
        else if (type.digSound == BlockType.DigSound.Sand)
        {
            gameObject.audio.clip = digSounds[6];
        }
        else if (type.digSound == BlockType.DigSound.Snow)
        {
            gameObject.audio.clip = digSounds[7];
        }
        else if (type.digSound == BlockType.DigSound.Wood)
        {
            gameObject.audio.clip = digSounds[8];
        }
        else if (type.digSound == BlockType.DigSound.Lava)
        {
            gameObject.audio.clip = digSounds[9];
        }

        if (type.digSound != BlockType.DigSound.None)
        {
            gameObject.audio.Play();
        }
    }

    /// <summary>
    /// Side effects of a break, run after the cell has already been replaced: model 6 stops the
    /// player climbing, a bed or safebox clears its world record, a Generator removes nearby pipes,
    /// and one item of the old block, with its data, is always dropped.
    /// </summary>
    protected virtual void DestroyBlock(IWorld world, Vector3i currentBlock, Block block)
    {
        BlockType type = block.type;

        if (type.model == 6)
        {
            GameObject.FindWithTag("Player").SendMessage("StopClimbing", SendMessageOptions.DontRequireReceiver);
        }

        if (type.id == BlockTypes.Bed.id)
        {
            world.removeBed(currentBlock);
        }

        if (type.id == BlockTypes.Safebox.id)
        {
            DropLootFromSafe(currentBlock);
        }

        if (block.type.name == "Generator")
        {
            // A sphere of radius 0.5 at the cell's centre finds Pipe colliders touching this cell;
            // each one's parent object is destroyed.
            Collider[] pipeObj = Physics.OverlapSphere( new Vector3(currentBlock.X + 0.5f, currentBlock.Y + 0.5f, currentBlock.Z + 0.5f), 0.5f );

            foreach(Collider c in pipeObj)
            {
              if(c.CompareTag("Pipe"))
              {
                Destroy(c.gameObject.transform.parent.gameObject);
              }   
            } 
	  }

        inventoryCollector.DropLoot(currentBlock, block.type.name, block.data, 1, true);
    }

    /// <summary>
    /// The default leaves an empty cell; subclasses can return another block to put in its place.
    /// </summary>
    protected virtual Block GetReplacementBlock(Block block)
    {        
        return new Block(BlockTypes.None);
    }

    //Breaks the selected block
    protected void BreakBlock()
    {
        // Called on every Firing frame while the selector is shown; the first call of a hold
        // records the start time.
        float time = Time.time;
        if (!breaking)
        {
            breakstart = time;
            breaking = true;
        }

        float breakrate = this.breakrate;
        if (TerrainLoader.Mode == WorldMode.Survival)
        {
            breakrate = 0.5f;
        }

        // With breakrate 0.5, a hold of 0.25 s gives 0.5 and one of 0.6 s gives 1.2, which
        // destroys the block; exactly 1.0 does neither.
        percentage = (float)((time - breakstart) / breakrate);
        SetBreakLevel(percentage);

        // Because breakstart keeps its old value after a break, percentage stays above 1; broken
        // blocks a repeat until a new selection restarts the timing.
        if (percentage < 1f)
        {
            broken = false;
        }

        if (percentage > 1f && !broken)
        {
            var world = terrain.world;
            Vector3i coord = selected;

            Debug.Log(string.Format("Destroy block ({0},{1},{2})", coord.X, coord.Y, coord.Z));

            broken = true;
            GameObject.FindWithTag("Player").SendMessage("AddjustCurrentExperience", 1);

            if (canConsume)
            {
                inventoryCollector.Consume();
            }

            // Read before the write below so the sound, particles and dropped loot all use the old
            // block.
            Block selectedBlock = world[coord.X, coord.Y, coord.Z];

            Block replacementBlock = GetReplacementBlock(selectedBlock);
            world[coord.X, coord.Y, coord.Z] = replacementBlock;
            percentage = 0;

            BlockType type = selectedBlock.type;
            if (settings.enableDigParticles && type.HasParticles)
            {
                // Particles spawn at the cell's minimum corner, not its centre, and receive the
                // destroyed block.
                GameObject particleObject = (GameObject)Instantiate(particleEffect , 
                                                                        new Vector3(coord.X, coord.Y, coord.Z), transform.rotation);
                particleObject.BroadcastMessage("SelectBlock", selectedBlock);
            }

            // Sound
            if (settings.enableSound)
            {
                PlaySound(selectedBlock);
            }

            // Actually do the deed
            DestroyBlock(world, coord, selectedBlock);
        }
    }

    /// <summary>
    /// Resets shader progress, timing, percentage and the activation delay, and shows 0 on the
    /// indicator.
    /// </summary>
    protected void UnbreakBlock()
    {
        SetBreakLevel(0f);
        breaking = false;
        percentage = 0;
        selectorTimer = activateTime;

        if (indicator != null)
        {
            //Do update here
            indicator.UpdatableIndicator(percentage, iconName);
        }
    }

    /// <summary>
    /// Returning false ends the trace at this cell and hides the selector.
    /// </summary>
    protected virtual bool ContinueRay(Block block)
    {
        return true;
    }

    protected virtual bool CanDig(Block block)
    {
        return block.type.diggable;
    }

    /// <summary>
    /// Walks the cells in the order RayTracer.trace yields them and stops at the first one out of
    /// reach, refused by ContinueRay, or diggable. For example, with reach 10 a centre offset of
    /// (6, 8, 0) gives 100, which is not above 100 and so is in reach. If the trace ends without
    /// any of these, the renderer state is left as it was.
    /// </summary>
    protected void HitBlocks(Vector3 pos, Vector3 dir)
    {
        var world = terrain.world;
        foreach (var hit in RayTracer.trace(pos, dir))
        {
            double x = hit.x + 0.5d - pos.x;
            double y = hit.y + 0.5d - pos.y;
            double z = hit.z + 0.5d - pos.z;
            double d2 = x * x + y * y + z * z;
            if (d2 > reach * reach)
            {
                renderer.enabled = false;
                return;
            }
            else
            {
                Block block = world[hit.x, hit.y, hit.z];
                if (!ContinueRay(block))
                {
                    renderer.enabled = false;
                    return;
                }

                if (CanDig(block))
                {
                    // Same cell already shown: only the position is refreshed and break progress
                    // continues.
                    if (selected.X == hit.x &&
                        selected.Y == hit.y &&
                        selected.Z == hit.z &&
                        renderer.enabled)
                    {
                        //We're good
                        transform.position = new Vector3(hit.x + 0.5f, hit.y + 0.5f, hit.z + 0.5f);
                        return;
                    }
                    else
                    {
                        // A new target restarts timing, because BreakBlock sets breakstart again
                        // when breaking is false.
                        breaking = false;

                        SetBreakLevel(0f);

                        selected = new Vector3i(hit.x, hit.y, hit.z);

                        //Move to this block
                        transform.position = new Vector3(hit.x + 0.5f, hit.y + 0.5f, hit.z + 0.5f);
                        renderer.enabled = true;

                        //Recalculate break rate (do it in advance for optimization)
                        this.breakrate = block.type.strength * this.diggerPower * skills.digSpeed;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// After activateTime of Firing the timer stays clamped at 0, so every later frame reselects
    /// and advances the break until Looking or Releasing resets it.
    /// </summary>
    private void Firing(Ray ray)
    {
        selectorTimer -= Time.deltaTime;

        if (selectorTimer <= 0.0f)
        {
            selectorTimer = 0f;

            HitBlocks(ray.origin, ray.direction);

            // Only a cell that HitBlocks has selected and shown is broken.
            if (renderer.enabled)
            {
                BreakBlock();
            }

            if (indicator != null)
            {
                //Do update here
                indicator.UpdatableIndicator(percentage, iconName);
            }
        }
    }

    /// <summary>
    /// Clears progress every frame; the selector follows the view only when hilightSelected is set.
    /// </summary>
    private void Looking(Ray ray)
    {
        selectorTimer = activateTime;
        UnbreakBlock();

        if (hilightSelected)
            HitBlocks(ray.origin, ray.direction);
    }

    /// <summary>
    /// Ends the hold; the selector is hidden only when it is used as a highlight.
    /// </summary>
    private void Releasing()
    {
        selectorTimer = activateTime;
        UnbreakBlock();

        if (hilightSelected)
            renderer.enabled = false;
    }
}
