/*
 * Advances the battle screen one step per Timer_Tick call: first each step whose counter has
 * reached its threshold runs and clears that counter, then each counter whose gate holds is
 * incremented, so a counter that reaches its threshold fires on the next call. The steps blink the
 * cursor, move sprites, apply enemy damage, blink enemies, HP bars and the player, hand the turn
 * back, and finally leave for the map or title screen, all through static state on Battle,
 * MessageLog, KeyAction, Result and Program. While Battle.EndTurn is set, only the counter for
 * leaving the battle keeps counting.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// Battle animation state driven by one shared timer. Each tm_ counter counts ticks while its
/// gate condition (bottom of Timer_Tick) holds, and its step fires when the counter reaches a
/// threshold, so thresholds are tick counts, not milliseconds.
/// </summary>
class TimerProgram
{
    public static Random r = new Random();
	public static int tm_MarkAnime = 0;
	public static int tm_EnemyAttack = 0;
	public static int tm_PlayerAttack = 0;
	public static int tm_EnemyReturn = 0;
	/// <summary>
	/// Starting at 2 keeps the equality check with 1 from matching, since the gate only raises the
	/// counter; the step waits until it is set back to 0.
	/// </summary>
	public static int tm_EnemyFlash = 2;
	public static int tm_PlayerFlash = 2;
	public static int tm_ReturnTitle = 0;

	public static int MarkNumber = 0;
	public static int mEnemyFlashNumber = 0;
	public static int mPlayerFlashNumber = 0;
	public static int mGiveDamage;
	public static int image_s;

	public static bool mEnemyFlashAnime = false;
	public static bool mPlayerFlashAnime = false;
	public static bool mMarkAnime = true;
	public static bool mAttackAnime = false;
	public static bool mAttackAnimeEnemy = false;
	public static bool mReturnTitle = false;
	public static bool death;

    public static void Timer_Tick()
	{
		// Every fourth gated tick the cursor flips between empty and ▶ on the active marker: enemy
		// choice first, then skill choice, then the main command marker.
		if(tm_MarkAnime == 4)
		{
			switch(MarkNumber)
			{
				case 0:
				if(MessageLog.mSkillChoice == false && MessageLog.mEnemyChoice == false)
				{
					MessageLog.mMark = "";
				}
				else if(MessageLog.mSkillChoice == true && MessageLog.mEnemyChoice == false)
				{
					MessageLog.mMark_SkillChoice = "";
				}
				else if(MessageLog.mEnemyChoice == true)
				{
					MessageLog.mMark_EnemyChoice = "";
				}
				MarkNumber = 1;
				break;

				case 1:
				if(MessageLog.mSkillChoice == false && MessageLog.mEnemyChoice == false)
				{
					MessageLog.mMark = "▶";
				}
				else if(MessageLog.mSkillChoice == true && MessageLog.mEnemyChoice == false)
				{
					MessageLog.mMark_SkillChoice = "▶";
				}
				else if(MessageLog.mEnemyChoice == true)
				{
					MessageLog.mMark_EnemyChoice = "▶";
				}
				MarkNumber = 0;
				break;
			}
			tm_MarkAnime = 0;
		}

		// Runs every 14 ticks while it is the enemy's turn.
		if(tm_EnemyAttack == 14)//敵の攻撃アニメーション
		{
			if(Battle.mEnemy[KeyAction.EnemyArrayNumber].mHP > 0)//敵が生きてたら
			{
				// The lunge of 80 left and 30 down applies only when the enemy is not already
				// forward; the return step moves it back one tick later.
				if(mAttackAnimeEnemy == false && !Battle.mEnemy[KeyAction.EnemyArrayNumber].mExplosion)//まだアニメーションしてないかつ爆破じゃないなら
				{
					Battle.mEnemy[KeyAction.EnemyArrayNumber].X += -80;//X座標を-80
					Battle.mEnemy[KeyAction.EnemyArrayNumber].Y += 30;//Y座標を30
					mAttackAnimeEnemy = true;//アニメーションの判定をOnに
				}
				if(!Battle.mEnemy[KeyAction.EnemyArrayNumber].mExplosion)//敵が爆発しなかったら
				{
					// r.Next(-3, 5) yields -3 to 4; -3, one roll in eight, becomes 0 damage, and
					// any other roll is added to mAtk, so mAtk 10 gives 8 to 14.
					mGiveDamage = r.Next(-3, 5);
					if(mGiveDamage != -3)
					{
						mGiveDamage += Battle.mEnemy[KeyAction.EnemyArrayNumber].mAtk;
					}
					else
					{
						mGiveDamage = 0;
					}
					Battle.mPlayer.Damage(mGiveDamage);
				}
				else//爆発したら
				{
					// An exploding enemy deals 500 and clears its explosion flag, leaving
					// mExplosionImage set until the player's blink ends.
					Battle.mPlayer.Damage(500);
					Battle.mEnemy[KeyAction.EnemyArrayNumber].mExplosion = false;
					Battle.mEnemy[KeyAction.EnemyArrayNumber].mExplosionImage = true;
				}

			}
			
			else//死んだら
			{
				// A dead current enemy makes no attack and returns the turn directly.
				Battle.PlayerTurn = true;//プレイヤーのターンにする
				mMarkAnime = true;//カーソルのアニメーションをOnにする
			}
			if(Battle.mPlayer.mHP == 0)//プレイヤーが死んだら
			{
				// EndTurn freezes the other counters, so no further attack or blink runs after
				// this.
				Battle.EndTurn = true;//ターンを終わらせる
			}
			
			tm_EnemyAttack = 0;
		}

		// Fires on the tick after PlayerAttack is set; the lunge of 80 right and 30 up and its
		// return land on two consecutive firings, the second clearing PlayerAttack.
		if(tm_PlayerAttack == 1)//プレイヤーの攻撃アニメーション
		{
			if(mAttackAnime == false)//まだアニメーションしてなかったら
			{
					Battle.mPlayer.X += 80;//X座標を80
					Battle.mPlayer.Y += -30;//Y座標を-30
					mAttackAnime = true;//アニメーションの判定をOnに
			}
			else if(mAttackAnime == true)//アニメーションしていたら
			{
				Battle.mPlayer.X += -80;//X座標を-80
				Battle.mPlayer.Y += 30;//Y座標を30
				Battle.PlayerAttack = false;
				mAttackAnime = false;//アニメーションの判定をOffに
			}
			
			tm_PlayerAttack = 0;
		}

		// Fires on the tick after the enemy lunge, because its gate counts only while
		// mAttackAnimeEnemy is set.
		if(tm_EnemyReturn == 1)//敵の攻撃アニメーション
		{
				Battle.mEnemy[KeyAction.EnemyArrayNumber].X += 80;//X座標を80
				Battle.mEnemy[KeyAction.EnemyArrayNumber].Y += -30;//Y座標を-30
				mAttackAnimeEnemy = false;//アニメーションの判定をOffに
			
			tm_EnemyReturn = 0;
		}

		// Each firing toggles image_s; mEnemyFlashNumber counts returns to image 1, so two blinks
		// play unless a target died.
		if(tm_EnemyFlash == 1)//敵の点滅アニメーション
		{
			if(mEnemyFlashNumber < 2 || death)//0.8秒点滅させる、あるいは敵が死んだら
			{
				if(mEnemyFlashAnime)//点滅アニメーションしていたら
				{
					mEnemyFlashAnime = false;//点滅アニメーションの判定をOffに
					image_s = 1;
				}
				
				else
				{
					mEnemyFlashAnime = true;//点滅アニメーションの判定をOnに
					image_s = 0;
				}

				// For an area attack every damaged enemy blinks for the first two blinks; after
				// that only those at 0 HP keep blinking.
				if(SkillList.SkillNumberList[Battle.mMessageLog.mSkillIdx].All)//全体攻撃なら
				{
					for(int i = 0; i < KeyAction.DamageEnemyArrayNumber.Count; i++)
					{
						if(mEnemyFlashNumber < 2 || Battle.mEnemy[KeyAction.DamageEnemyArrayNumber[i]].mHP == 0)
						{
							Battle.mEnemy[KeyAction.DamageEnemyArrayNumber[i]].Image_S = image_s;//敵の描画の種類を変える
							if(mEnemyFlashNumber == 2)//PはEの+1
							{
								// Bars blink only in the extra phase after two blinks, which runs
								// only once an enemy has died.
								Battle.mHPBar[KeyAction.DamageEnemyArrayNumber[i] + 1].Image_S = image_s;//バーの描画の種類を変える
							}

							if(Battle.mEnemy[KeyAction.DamageEnemyArrayNumber[i]].mHP == 0)//敵のHPが0の時
							{
								death = true;//敵が死んだかどうか判定を作る
							}
						}
					}
				}
				else
				{
					Battle.mEnemy[KeyAction.EnemyArrayNumber].Image_S = image_s;//敵の描画の種類を変える
					if(mEnemyFlashNumber == 2)//PはEの+1
					{
						Battle.mHPBar[KeyAction.EnemyArrayNumber + 1].Image_S = image_s;//バーの描画の種類を変える
					}
				
					if(Battle.mEnemy[KeyAction.EnemyArrayNumber].mHP == 0)//敵のHPが0の時
					{
						death = true;//敵が死んだかどうか判定を作る
					}
				}

				// After a death the count also rises at 2 on either image, reaching 3, which ends
				// the animation below.
				if(image_s == 1 || (death && mEnemyFlashNumber == 2))
				{
					mEnemyFlashNumber++;//ナンバーを足す
				}

				// Returns without resetting tm_EnemyFlash, so the counter is left at 1.
				if(death && mEnemyFlashNumber == 3)
				{
					mEnemyFlashAnime = false;
					death = false;
					// Leaving here also skips every later step and counter increment for this
					// tick.
					return;
				}
			}
			tm_EnemyFlash = 0;
		}

		// Image 0 then 1, counted on each return to 1; the second completed blink gives the turn
		// back, clears the current enemy's explosion image and restarts the cursor.
		if(tm_PlayerFlash == 1)//プレイヤーの点滅アニメーション
		{
			if(!mPlayerFlashAnime && mPlayerFlashNumber < 2)//0.8秒点滅させる
			{
				Battle.mPlayer.Image_S = 0;//プレイヤーの描画の種類を変える
				mPlayerFlashAnime = true;//点滅アニメーションの判定をOnに
			}
			
			else if(mPlayerFlashAnime && mPlayerFlashNumber < 2)
			{
				Battle.mPlayer.Image_S = 1;//プレイヤーの描画の種類を変える
				mPlayerFlashAnime = false;//点滅アニメーションの判定をOffに
				mPlayerFlashNumber++;//ナンバーを足す
				if(mPlayerFlashNumber == 2)
				{
					Battle.PlayerTurn = true;//プレイヤーのターンにする
					Battle.mEnemy[KeyAction.EnemyArrayNumber].mExplosionImage = false;
					mMarkAnime = true;//カーソルのアニメーションをOnにする
				}
			}
			tm_PlayerFlash = 0;
		}

		// Runs 30 ticks after mReturnTitle is set.
		if(tm_ReturnTitle == 30)//勝利か敗北時の画面移行
		{
			Program.BattleMP.StopMP();
			if(Result.Win || Result.Escape)
			{
				Program.MapMP[Map.MapIdx].RoopPlayMP();
				Program.MapScene = true;//マップの画面にする
				Result.Win = false;//リザルトの勝利判定をオフにする
				Result.Escape = false;
				// Battle HP is copied to the map before the full restore below, so damage taken
				// carries over to the field.
				Map.HP = Battle.mPlayer.mHP;
				StatusBar.Update(Map.HP);
			}
			else
			{
				Program.TitleScene = true;//タイトルの画面にする
				Result.Lose = false;//リザルトの敗北判定をオフにする
			}

			Battle.mPlayer.mHP = Battle.mPlayer.mMHP;//プレイヤーのHPを戻す
			Battle.mPlayer.mMP = Battle.mPlayer.mMMP;

			for(int i = 0; i < Battle.mEnemy.Length; i++)//敵の分、回す
			{
				Battle.mEnemy[i].mHP = Battle.mEnemy[i].mMHP;//敵のHPを戻す
				Battle.mEnemy[i].mMP = 0;
				Battle.mEnemy[i].mExplosion = false;
				Battle.mHPBar[i + 1].BarHPupdate(Battle.mEnemy[i].mHP, Battle.mEnemy[i].mMP);//敵のHPバーを戻す
			}
			Battle.mHPBar[0].BarHPupdate(Battle.mPlayer.mHP, Battle.mPlayer.mMP);//プレイヤーのHPバーを戻す

			// Keeps the first two draw entries and removes, after them, one entry per enemy and
			// one per HP bar.
			Battle.mBattleDraw.RemoveRange(2, Battle.mEnemy.Length + Battle.mHPBar.Length);//リストの描画を消す
			MessageLog.mAttack = true;
			MessageLog.mDefense = false;
			MessageLog.mEscape = false;
			MessageLog.mMark_Y = 393;

			Battle.EndTurn = false;//ターンが終わったかどうか
			// A fatal hit ends the turn mid-lunge; the next battle starts on the player's turn.
			Battle.PlayerTurn = true;
			mAttackAnimeEnemy = false;

			Program.BattleScene = false;//BattleSceneを戻す
			mReturnTitle = false;//mReturnTitleを戻す
			tm_ReturnTitle = 0;
		}

		if(mMarkAnime && !Battle.EndTurn)//カ－ソルのアニメーションの判定がON　かつ　ターンが終わってなかったら
		{
			tm_MarkAnime += 1;
		}
		
		if(Battle.PlayerTurn == false && !Battle.EndTurn)//エネミーのターン判定がFalse　かつ　ターンが終わってなかったら
		{
			tm_EnemyAttack += 1;
		}

		if(Battle.PlayerAttack == true && !Battle.EndTurn)//プレイヤー攻撃の判定がTrue かつ　ターンが終わっていなかったら
		{
			tm_PlayerAttack += 1;
		}

		if(Battle.PlayerTurn == false && mAttackAnimeEnemy == true && !Battle.EndTurn)//エネミーのターン判定がFalseで、　敵の攻撃アニメーションのTrue　かつ　ターンが終わってなかったら
		{
			tm_EnemyReturn += 1;
		}
		
		// Allows counting while the blink count is exactly 2, so the death phase can still fire.
		if(mEnemyFlashNumber <= 2 && !Battle.EndTurn)//敵の点滅アニメの回数が2回以下　かつ　ターンが終わってなかったら
		{
			tm_EnemyFlash += 1;
		}

		if(mPlayerFlashNumber < 2 && !Battle.EndTurn)//プレイヤーの点滅アニメの回数が2回でない　かつ　ターンが終わってなかったら
		{
			tm_PlayerFlash += 1;

		}

		if(mReturnTitle)//mReturnTitleがON
		{
			tm_ReturnTitle += 1;
		}
    }
}
