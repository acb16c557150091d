/*
 * Handles the player's menu input during a battle across three modes kept in MessageLog's static
 * flags: the main command list, skill choice and enemy choice. UpAct and DownAct move a cursor 30
 * px per row within the current mode. EnterAct either changes mode or commits an action. Attacks
 * end in damageEnemy, which reads the chosen skill and target from Battle.mMessageLog, charges MP,
 * damages one or all living enemies and hands the turn over through Battle flags and TimerProgram
 * timers. Battle calls these methods only on the player's turn with no outcome decided.
 */
using System.Windows.Forms;
using System.Collections.Generic;

// キーのアクション
class KeyAction
{
    //敵の配列番号
    public static int EnemyArrayNumber = 0;
    //ダメージを与えた敵の配列番号
    public static List<int> DamageEnemyArrayNumber = new List<int>();
    //ダメージ量
    private float d;
    //スキルのMP
    private int m;
    // 敵にダメージを与える
    private void damageEnemy()
    {
        // 攻撃
        if(Battle.mMessageLog.mSkillIdx == -1)
        {
            // An mSkillIdx of -1 marks a plain attack: damage is the player's attack with no MP
            // cost. The index is then set to 0 so the skill lookup below stays in range, and since
            // skill 0 is single-target, a plain attack takes the single-target branch.
            d = Battle.mPlayer.mAtk;
            m = 0;
            Battle.mMessageLog.mSkillIdx = 0;
        }
        // スキル
        else
        { 
            // A skill's damage is its precomputed Rate, truncated by the int cast below, so 1.5
            // times 20 attack deals 30.
            d = SkillList.SkillNumberList[Battle.mMessageLog.mSkillIdx].Rate;
            m = SkillList.SkillNumberList[Battle.mMessageLog.mSkillIdx].PullMP;
        }
        // 敵の配列番号代入
        EnemyArrayNumber = Battle.mMessageLog.enemyidx[Battle.mMessageLog.mEnemyIdx];
        // プレイヤーのMPを減らす
        Battle.mPlayer.mMP -= m;
        // 全体攻撃の場合
        if (SkillList.SkillNumberList[Battle.mMessageLog.mSkillIdx].All)
        {
            // The list is emptied before refilling so it holds only this attack's targets.
            int c = DamageEnemyArrayNumber.Count;
            while (c > 0)
            {
                DamageEnemyArrayNumber.Remove(DamageEnemyArrayNumber[c - 1]);
                c--;
            }
            // 敵の数分
            for (c = 0; c < Battle.mMessageLog.enemyidx.Count; c++)
            {
                // enemyidx holds only living enemies' array indexes, for example [1, 2] once enemy
                // 0 is dead. A whole-party skill therefore skips dead enemies, and the
                // single-target path maps the menu row through the same list.
                DamageEnemyArrayNumber.Add(Battle.mMessageLog.enemyidx[c]);
                Battle.mEnemy[Battle.mMessageLog.enemyidx[c]].Damage((int)d);
            }
        }
        // 単体攻撃の場合
        else Battle.mEnemy[EnemyArrayNumber].Damage((int)d);
        // プレイヤーのターン終了
        Battle.PlayerTurn = false;
        // プレイヤーが攻撃した
        Battle.PlayerAttack = true;
        // ▶アニメーションをオフにする
        TimerProgram.mMarkAnime = false;
        // プレイヤーの攻撃と見た目の変化をオンにする
        TimerProgram.mEnemyFlashNumber = 0;
        TimerProgram.tm_PlayerAttack = 1;
        TimerProgram.tm_EnemyFlash = -1;
        // メッセージログの変化を停止する
        MessageLog.mEnemyChoice = false;
        // Leaving both choice modes hides the skill window and the enemy marker in
        // MessageLog.draw.
        MessageLog.mSkillChoice = false;
    }
    //エンターキーでのアクション
    public void EnterAct()
    {
        //敵選択の時
        if (MessageLog.mEnemyChoice)
        {
            //通常攻撃をしていた時
            if (Battle.mMessageLog.mSkillIdx == -1)
            {
                // Both branches do the same thing, because damageEnemy itself tells a plain attack
                // from a skill by mSkillIdx.
                damageEnemy();
            }
            // スキルを選択していた時
            else
            {
                damageEnemy();
            }
            // 最初の▶に戻る
            MessageLog.mMark_Y = 393;
            // After the attack, the main cursor returns to the top row (y 393) with the attack
            // command selected.
            Battle.mMessageLog.mMark_EnemyChoice_Y = 393;
            MessageLog.mAttack = true;
            MessageLog.mSkill = false;
            MessageLog.mMark_EnemyChoice = "▶";
        }
        // スキル選択の時
        else if (MessageLog.mSkillChoice)
        {
            // スキルの数分
            for (int c = 0; c < SkillList.SkillNumberList.Length; c++)
            {
                // 今、選択しているスキル番号 == 現在の番号　かつ　MPが足りる
                if (Battle.mMessageLog.mSkillIdx == c && Battle.mPlayer.mMP >= SkillList.SkillNumberList[c].PullMP)
                {
                    // 敵を複数選択するから、enemyidxを0から始める
                    Battle.mMessageLog.mEnemyIdx = 0;
                    // 選択していたのが全体攻撃の場合 
                    if (SkillList.SkillNumberList[Battle.mMessageLog.mSkillIdx].All)
                    {
                        // A whole-party skill needs no target, so it is used at once and the main
                        // cursor returns to the attack row. With too little MP the condition
                        // matches nothing and skill choice stays open.
                        damageEnemy();
                        MessageLog.mSkill = false;
                        MessageLog.mAttack = true;
                        MessageLog.mMark_Y = 393;
                    }
                    // 単体攻撃の場合
                    else 
                    {
                        // A single-target skill moves on to enemy choice; mSkillIdx keeps the
                        // skill so that the next Enter applies it.
                        MessageLog.mEnemyChoice = true;
                    }
                }
                // 選択したインデックスが「やめる」の場合　バトルに戻る
                if (Battle.mMessageLog.mSkillIdx == SkillList.SkillNumberList.Length)
                {
                    // The row after the last skill is the quit row drawn by MessageLog; choosing
                    // it returns to the main list without using the turn.
                    MessageLog.mSkillChoice = false;
                }
            }
            MessageLog.mMark_SkillChoice = "▶";
        }
        // その他の▶がある場合
        else if (!MessageLog.mSkillChoice && !MessageLog.mEnemyChoice)
        {
            // 攻撃の場合
            if (MessageLog.mAttack)
            {
                //敵選択を開始
                MessageLog.mEnemyChoice = true;
                // mSkillIdx -1 tells damageEnemy that this is a plain attack.
                Battle.mMessageLog.mEnemyIdx = 0;
                Battle.mMessageLog.mSkillIdx = -1;
            
            }
            // スキルの場合
            else if(MessageLog.mSkill)
            {
                //スキル選択を開始
                Battle.mMessageLog.mMark_SkillChoice_Y = 293;
                // 293 is the y of skill row 0.
                MessageLog.mSkillChoice = true;
                Battle.mMessageLog.mSkillIdx = 0;
            }
            // 防御の場合
            else if (MessageLog.mDefense)
            {
                // 敵が倒されていた場合
                if(Battle.mEnemy[EnemyArrayNumber].mHP == 0)
                {
                    // 配列を一番先頭に戻す
                    Battle.mMessageLog.mEnemyIdx = 0;
                    // EnemyArrayNumber(配列の現在地)をenemyidx（現在の配列が格納された配列）に合わせる
                    EnemyArrayNumber = Battle.mMessageLog.enemyidx[Battle.mMessageLog.mEnemyIdx];
                }
                // ▶を最初の位置に戻す
                MessageLog.mMark_Y = 393;
                // 防御の▶を元に戻す
                MessageLog.mDefense = false;
                // 通常攻撃の▶
                MessageLog.mAttack = true;
                // プレイヤー防御
                Battle.mPlayer.mDefense = true;
                // ▶アニメーションをオフにする
                TimerProgram.mMarkAnime = false;
                // プレイヤーのターン終了
                Battle.PlayerTurn = false;
            }
            // 逃げるの場合
            else if (MessageLog.mEscape)
            {
                // 勝敗を逃げるに変更
                Result.Escape = true;
                // タイトルに戻る準備
                TimerProgram.mReturnTitle = true;

            }
            // Defend ends the turn without setting PlayerAttack, and first moves a dead target to
            // the first living enemy. Escape only sets the outcome, after which Battle ignores
            // further keys.
            MessageLog.mMark = "▶";
        }
    }
    // 上キーでのアクション
    public void UpAct()
    {
        // 敵選択中の場合
        if (MessageLog.mEnemyChoice)
        {
            // 0以下ではない場合(配列外エラー防止)
            if(Battle.mMessageLog.mEnemyIdx > 0)
            {
                Battle.mMessageLog.mEnemyIdx--;
                // Enemy rows are 30 px apart from y 393, so row 2 puts the marker at 453.
                Battle.mMessageLog.mMark_EnemyChoice_Y =  Battle.mMessageLog.mEnemyIdx * 30 + 393;
            }
            MessageLog.mMark_EnemyChoice = "▶";
        }
        // スキル選択中の場合
        else if(MessageLog.mSkillChoice)
        {
            // 0以下ではない場合(配列外エラー防止)
            if(Battle.mMessageLog.mSkillIdx > 0)
            {
                Battle.mMessageLog.mSkillIdx--;
                // Skill rows start at y 293, so row 1 is at 323.
                Battle.mMessageLog.mMark_SkillChoice_Y =  Battle.mMessageLog.mSkillIdx * 30 + 293;
            }
            MessageLog.mMark_SkillChoice = "▶";
        }
        // その他の▶がある場合
        else if(!MessageLog.mSkillChoice && !MessageLog.mEnemyChoice)
        {
            // 防御の場合
            if (MessageLog.mDefense)
            {
                MessageLog.mDefense = false;
                MessageLog.mSkill = true;
                // The four commands sit at y 393, 423, 453 and 483. Up from the attack row matches
                // no branch, so the cursor stops there.
                MessageLog.mMark_Y -= 30;
            }
            // スキルの場合
            else if (MessageLog.mSkill)
            {
                MessageLog.mSkill = false;
                MessageLog.mAttack = true;
                MessageLog.mMark_Y -= 30;
            }
            // [通常攻撃][スキル][防御]以外の場合（[逃げる]）
            else if (MessageLog.mEscape)
            {
                MessageLog.mEscape = false;
                MessageLog.mDefense = true;
                MessageLog.mMark_Y -= 30;
            }
            MessageLog.mMark = "▶";
        }
    }
    // 下キーでのアクション
    public void DownAct()
    {
        // 敵選択中の場合
        if (MessageLog.mEnemyChoice)
        {
                
            //  [敵の数] - 1 以上ではない場合(配列外エラー防止)
            if (Battle.mMessageLog.mEnemyIdx < Battle.mMessageLog.enemyidx.Count - 1)
            {
                // The bound is the living-enemy count, so the cursor never reaches a dead enemy.
                Battle.mMessageLog.mEnemyIdx++;
                Battle.mMessageLog.mMark_EnemyChoice_Y =  Battle.mMessageLog.mEnemyIdx * 30 + 393;
            }
            MessageLog.mMark_EnemyChoice = "▶";
        }
        // スキル選択中の場合
        else if(MessageLog.mSkillChoice)
        {
            // スキルの数 以上ではない場合(配列外エラー防止、「やめる」のためにスキルの-1にはしない)
            if (Battle.mMessageLog.mSkillIdx < SkillList.SkillNumberList.Length)
            {
                // The bound lets the index reach SkillNumberList.Length, one past the last skill.
                // With five skills, row 5 (y 443) is the quit row.
                Battle.mMessageLog.mSkillIdx++;
                Battle.mMessageLog.mMark_SkillChoice_Y =  Battle.mMessageLog.mSkillIdx * 30 + 293;
            }
            MessageLog.mMark_SkillChoice = "▶";
        }
        // その他の▶がある場合
        else if(!MessageLog.mSkillChoice && !MessageLog.mEnemyChoice)
        {
            // 通常攻撃の場合
            if (MessageLog.mAttack)
            {
                MessageLog.mAttack = false;
                MessageLog.mSkill = true;
                MessageLog.mMark_Y += 30;
            }
            // スキルの場合
            else if (MessageLog.mSkill)
            {
                MessageLog.mSkill = false;
                MessageLog.mDefense = true;
                MessageLog.mMark_Y += 30;
            }
            // 防御の場合
            else if (MessageLog.mDefense)
            {
                MessageLog.mDefense = false;
                MessageLog.mEscape = true;
                // Down from Escape matches no branch, so the cursor stops at the bottom row.
                MessageLog.mMark_Y += 30;
            }
            MessageLog.mMark = "▶";
        }
    }
}
