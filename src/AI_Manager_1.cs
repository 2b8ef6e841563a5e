/*
 * Subclasses the RAIN behavior-tree activation manager with an empty constructor and empty
 * InitBehavior and PreAction overrides, so neither hook does any work.
 */
using UnityEngine;
using RAIN.Core;
using RAIN.Action;
using RAIN.Perception.Sensors;
using RAIN.Navigation;
using RAIN.Navigation.Targets;
using RAIN.Navigation.Graph;
using RAIN.Navigation.NavMesh;
using RAIN.Motion;
using RAIN.BehaviorTrees;
using Blocksters.Terrain.chunk;
using RAIN.Animation;

public class AI_Manager_1 : BTActivationManager
{
	public AI_Manager_1()
	{
	}

	public override void InitBehavior(Agent actor)
	{
    }

    protected override void PreAction(Agent actor, float deltaTime)
	{
    }
}
