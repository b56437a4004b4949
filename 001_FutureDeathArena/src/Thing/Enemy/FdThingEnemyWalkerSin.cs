namespace FutureDeathArena.Thing.Enemy;

/// <summary>
/// 追尾敵(サイン型)
/// </summary>
class FdThingEnemyWalkerSin : FdThing
{
  //ディレイ
  public int mDelay;
  //角度
  public float mDegree;

  /// <summary>
  /// コンストラクタ
  /// </summary>
  public FdThingEnemyWalkerSin() : base()
  {
    //初期化キットの作成
    Do_InitKit();
    //常時重力無視は立てておく
    Get_Kit().mPermIsIgnoringGravity = true;
  }

  /// <summary>
  /// 開始した瞬間に１度行われる処理
  /// </summary>
  public override void Do_JustStarted()
  {
    // Followers are built only when this enemy is not itself a summon, which keeps followers from
    // spawning more followers. Follower n (1 to 4) starts 10*n to the right and waits 5*n frames,
    // so the four start at +10/+20/+30/+40 with delays 5/10/15/20.
    base.Do_JustStarted();
    //ディレイ
    mDelay = 0;
    //角度
    mDegree = 180;
    //エネミー属性をセットする
    Do_SetAsEnemy();

    //自分が召喚されていない時
    if (!Is_Summon())
    {
      //召喚子を作る（４回）
      for (int t_i = 0; t_i < 4; t_i++)
      {
        //i番目
        int t_count = t_i + 1;
        //召喚子を作る
        var t_summon = Do_BuildSummon(Get_X() + (t_count * 10), Get_Y(), true, null, "ENEMY_WALKER_SIN");
        //召喚子に対して自分から数値を渡してやる
        ((FdThingEnemyWalkerSin)t_summon).mDelay = t_count * 5;
        //召喚子を追加する
        Do_AddSummon(t_summon);
      }
    }
  }

  /// <summary>
  /// 行動
  /// </summary>
  public override void Do_Action()
  {
    // While waiting out its delay an enemy only moves at the scroll speed. The left-edge removal
    // check runs only after the delay, once the enemy is 16 past the camera's left.
    base.Do_Action();

    //クレジットの登場人物として、クレジットに対して報告
    Do_SendCreditsBroadcast(13);

    //クレジットシーケンス中の場合
    if (Is_CreditsSequence())
    {
      //X左右反転
      Do_SetFlipX(true);
      //グラフィック設定
      Do_SetImage(0, 0);
    }
    //クレジットシーケンス中以外
    else
    {
      //移動
      Do_Move(Get_FdExtension().GetScrollingSpeed(), 0);

      //ディレイが残っている場合
      if (mDelay > 0)
      {
        //ディレイを１減らす
        mDelay--;
        //更新と描画
        Do_UpdateKit();
      }
      //ディレイが残っていない場合
      else
      {
        //移動する
        Do_Move(-1.25f, 0);
        //サイン波状移動する
        Do_MoveCircle(this, mDegree, 0, Get_TuningAsFloat("RADIUS"), false, true);

        //角度の加算
        mDegree = mDegree + Get_TuningAsFloat("ROTATION_SPEED");
        //更新と描画
        Do_UpdateKit();
        //ステージ外に出たら
        if (Get_X() < Get_Camera().GetLeft() - 16)
        {
          //完了する
          base.Do_SetComplete();
        }
      }
    }
  }
}
