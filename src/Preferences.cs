/// <summary>
/// The player's progress: the level being played and the highest level unlocked, both 1 at first.
/// </summary>
public class Preferences
{
    static Preferences instance;
    public static Preferences Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Preferences();
            }
            return instance;
        }
    }

    public int Level = 1;
    public int LevelUnlock = 1;
}
