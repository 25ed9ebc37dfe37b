using UnityEngine;

// The example's level, opened as the game opens "grotte".
public abstract class Grotte : Fresh
{
    protected Grotte()
    {
        Level.Setup();
        Host.OpenScene("grotte");
        Host.RunFrames(2);
    }

    protected static Controller2 Player { get { return Level.Controller; } }
}
