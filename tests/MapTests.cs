/*
 * Generates maps for several room counts and seeds and checks the layout list against the spawned
 * rooms: the tutorial at the origin, grid placement, connectivity, boss rooms at the end and doors
 * on every occupied side.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
    /// <summary>
    /// Grid steps paired with door tags, read as step to tag for the expected doors and as tag to
    /// step when placing a door.
    /// </summary>
    private static readonly (Vector2 step, string tag)[] Sides =
    {
        (Vector2.up, "Door(North)"), (Vector2.right, "Door(East)"), (Vector2.down, "Door(South)"), (Vector2.left, "Door(West)")
    };

    [Theory]
    [InlineData(0, 1)]
    [InlineData(4, 3)]
    [InlineData(6, 6)]
    public void MapHasTheTutorialAtTheOriginDoorsBetweenNeighboursAndBossRoomsLast(int rooms, int seed)
    {
        StartGame(rooms, seed);

        var layout = Object.FindObjectOfType<LayoutController>().GetRelativeRoomLayoutList();
        var map = All<RoomObject>().ToDictionary(room => room.GetProperty().GetRelativeRoomPosition());
        Assert.Equal(rooms + 1, map.Count);
        Assert.Equal(Vector2.zero, layout[0]);
        Assert.Equal(RoomTypes.TutorialRoom, map[Vector2.zero].GetProperty().GetRoomType());
        var bosses = new[] { RoomTypes.RotationBossRoom, RoomTypes.AINetBossRoom, RoomTypes.AdaptationBossRoom };
        var bossCount = 0;
        for (var i = 1; i < layout.Count; i++)
        {
            var room = map[layout[i]];
            Assert.Equal(new Vector3(layout[i].x * Prefabs.RoomWidth, layout[i].y * Prefabs.RoomHeight, 0), room.transform.position);
            // Each room must touch a room earlier in the layout order, so the cells grow as one
            // connected piece from the origin.
            Assert.Contains(Sides, side => map.ContainsKey(layout[i] + side.step) && layout.IndexOf(layout[i] + side.step) < i);
            // Of the last three cells, those more than one step from the origin must be bosses in
            // the listed order, and every other cell is a normal room.
            var isBoss = i >= layout.Count - 3 && layout[i].magnitude > 1;
            Assert.Equal(isBoss ? bosses[bossCount++] : RoomTypes.NormalRoom, room.GetProperty().GetRoomType());
        }

        var doors = All<NormalDoor>();
        foreach (var (cell, room) in map)
        {
            var own = doors.Where(door => door.GetRoom() == room).ToList();
            Assert.Equal(Sides.Where(side => map.ContainsKey(cell + side.step)).Select(side => side.tag).OrderBy(tag => tag),
                own.Select(door => door.tag).OrderBy(tag => tag));
            foreach (var door in own)
            {
                var step = Sides.First(side => side.tag == door.tag).step;
                var offset = (Vector2)(door.transform.position - room.transform.position);
                var half = step.x != 0 ? Prefabs.RoomWidth / 2 : Prefabs.RoomHeight / 2;
                Assert.InRange(Vector2.Dot(offset, step), half - 1, half);
                // (step.y, step.x) is the axis along the side, e.g. up gives (1,0), so each door
                // must be centred on its side and lie within one unit inside the room's edge.
                Assert.Equal(0f, Vector2.Dot(offset, new Vector2(step.y, step.x)), 0.01f);
            }
        }
    }
}
