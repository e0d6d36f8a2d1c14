using System;
using CompleteProject;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>A fresh host for each test, and the pieces of ground the grid tests stand on.</summary>
    static class Scene
    {
        public static void Build(Action build)
        {
            Host.Reset();
            Host.BuildScene(build);
        }

        /// <summary>A T_Ground box whose top face is at topY, spanning x0..x1 and z0..z1.</summary>
        public static GameObject Ground(float x0, float x1, float z0, float z1, float topY)
        {
            GameObject go = new GameObject("Ground");
            go.layer = LayerMask.NameToLayer("T_Ground");
            go.transform.position = new Vector3((x0 + x1) / 2f, topY - 0.5f, (z0 + z1) / 2f);
            go.AddComponent<BoxCollider>().size = new Vector3(x1 - x0, 1f, z1 - z0);
            return go;
        }

        /// <summary>A grid at the origin over a flat island 16 by 16 at height 1.</summary>
        public static BoxGrid FlatGrid()
        {
            BoxGrid grid = null;
            Build(() =>
            {
                Ground(0f, 16f, 0f, 16f, 1f);
                grid = new GameObject("Grid").AddComponent<BoxGrid>();
            });
            grid.InitGrid(15f, 15f);
            return grid;
        }
    }
}
