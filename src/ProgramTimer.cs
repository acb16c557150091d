/// <summary>
/// Counts ticks after a death. Each call while DeathFlag is set adds one, and the call after the
/// count reaches five returns to the title and restores HP.
/// </summary>
class ProgramTimer
{
    public static bool DeathFlag = false;
    public static int DeathLimit = 0;

    public static void Timer_Tick()
    {
        if (DeathLimit == 5)
        {
            Program.TitleScene = true;
            Program.MapScene = false;
            Program.BattleScene = false;
            Map.HP = Map.MHP;
            StatusBar.Update(Map.HP);
            DeathFlag = false;
            DeathLimit = 0;
        }

        if (DeathFlag == true)
        {
            DeathLimit++;
        }
    }
}
