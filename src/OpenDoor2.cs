/// <summary>
/// A door with OpenDoor's behaviour under its own type, adding nothing.
/// </summary>
public class OpenDoor2 : OpenDoor {
}
