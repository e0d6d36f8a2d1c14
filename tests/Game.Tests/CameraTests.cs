using UnityEngine;
using Xunit;
using static Game.Tests.BuildingTests;

namespace Game.Tests
{
    /// <summary>The camera rig pans, turns and zooms over the island, inside its bounds.</summary>
    public class CameraTests
    {
        [Fact]
        public void TheRigStaysInsideTheBoundsTurnsZoomsAndIsStillWhileTheMenuIsOpen()
        {
            NewGameTests.Start();
            Transform rig = GameObject.Find("CameraRig").transform;
            HexMapCamera hexMapCamera = rig.GetComponent<HexMapCamera>();
            Run("axis Horizontal 1 300");
            Assert.Equal(hexMapCamera.ControlBounds.max.x, rig.position.x, 3);

            // A quarter turn: forward is now +x, so backward runs to the other side.
            Run("drag 180 0\naxis Vertical -1 300");
            Assert.Equal(90f, rig.eulerAngles.y, 1);
            Assert.Equal(hexMapCamera.ControlBounds.min.x, rig.position.x, 3);
            Assert.Equal(0f, rig.position.z, 3);

            Run("axis ScaleCamera 100");
            Assert.Equal(hexMapCamera.NearZoom, Camera.main.transform.localPosition.magnitude, 3);

            Vector3 position = rig.position;
            Run("press Escape\naxis Horizontal 1 30\ndrag 100 0\naxis ScaleCamera -5");
            Assert.Equal(position, rig.position);
            Assert.Equal(90f, rig.eulerAngles.y, 1);
            Assert.Equal(hexMapCamera.NearZoom, Camera.main.transform.localPosition.magnitude, 3);
        }
    }
}
