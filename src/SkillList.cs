/// <summary>
/// Skill holds one skill's name, damage, MP cost and whether it hits every living enemy;
/// SkillList's static array is the table the menus draw and KeyAction indexes.
/// </summary>
class Skill
{
    // スキル情報
    public string Name;
    public float Rate;
    public int PullMP;
    public bool All;
    public Skill(string name, float rate, int pullmp,bool all)
    {
        Name = name;
        Rate = rate;
        PullMP = pullmp;
        All = all;
    }
}
/// <summary>
/// Rates are computed from Battle.mPlayer.mAtk when the array is initialized, so the player must
/// exist first.
/// </summary>
class SkillList
{
    //スキル一覧
    //スキルが追加されたら　new Skill　で増やす
    public static Skill[] SkillNumberList = new Skill[]
    {
        new Skill("グーパンチ", Battle.mPlayer.mAtk * 1.5f, 7,false),
        new Skill("チョーキック", Battle.mPlayer.mAtk * 2, 15,false),
        new Skill("回し蹴り", Battle.mPlayer.mAtk * 3, 25,true),
        new Skill("必殺 オールシャキン", Battle.mPlayer.mAtk * 15, 50,true),
        new Skill("超必殺 ジャキンジャキン", Battle.mPlayer.mAtk * 35, 100,false) 
    };
}
