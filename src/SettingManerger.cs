using DG.Tweening;
using UnityEngine;


/// <summary>
/// 各コントローラー管理クラス
/// </summary>
public class SettingManerger : MonoBehaviour
{
    /// <summary>ゲーム内各アクションのサウンド</summary>
    public SoundController soundController;

    /// <summary>プールマネージャー</summary>
    public PoolManerger Pool;

    /// <summary>悪い被ダメージエフェクト</summary>
    public GameObject[] hitEff;

    /// <summary>ダメージ増加エフェクト</summary>
    public GameObject effect;

    /// <summary>プレイヤーオブジェクト</summary>
    public GameObject playerObj;

    /// <summary>エネミーオブジェクト</summary>
    public GameObject[] NPCObj;

    /// <summary>バトルアクションコントローラー</summary>
    public BattleActionControoler battleActionControoler;

    /// <summary>バトルコントローラー</summary>
    public BattleControoler battleControoler;

    /// <summary>チュートリアルコントローラー</summary>
    public TyutorealControoler tyutorealControoler;

    /// <summary>バトルビュー</summary>
    public BattleView battleView;

    /// <summary>アイテム位置</summary>
    public Vector3[] itemPos;

    /// <summary>アイテム角度</summary>
    public Vector3[] itemRotate;

    /// <summary>アイテムレアリティ別カラー</summary>
    public Color[] rarertyColor;

    /// <summary>アイテムレアリティ別背景カラー</summary>
    public Color[] rarertyBGColor;

    /// <summary>コントローラーボタンカラー（どうかげき / グーパー / バースト）</summary>
    public Color[] ButtonColor;

    /// <summary>コントローラーボタンテキストカラー（どうかげき / グーパー / バースト）</summary>
    public Color[] ButtonTextColor;

    /// <summary>属性カラー</summary>
    public Color[] arrartColor;

    /// <summary>パラメーター上昇色</summary>
    public Color upColor;

    /// <summary>パラメーター低下色</summary>
    public Color downColor;

    /// <summary>パラメーター標準色</summary>
    public Color normalColor;

    /// <summary>ボタンコントローラー</summary>
    public ButtonContooler buttonContooler;

    /// <summary>UIコントローラー</summary>
    public UIControoler uiControoler;

    /// <summary>バトルUI Obj</summary>
    public GameObject BAttleUIObj;

    /// <summary>テキストコントローラー</summary>
    public TalkControoler talkControoler;

    /// <summary>アイテムボタン</summary>
    public GameObject itemButton;

    /// <summary>アイテムアトラス</summary>
    public Atlas itemAtlas;

    /// <summary>通常アイテムアトラス</summary>
    public Atlas normalItemAtlas;

    /// <summary>開発パワーアトラス</summary>
    public Atlas developPowerAtlas;

    /// <summary>リー内アトラス</summary>
    public Atlas parkAtlas;

    /// <summary>レアリティテキスト</summary>
    public string[] reartyText;

    /// <summary>ホームコントローラー</summary>
    public HomeControoler homeControoler;

    /// <summary>エネミー死亡ポジション</summary>
    public GameObject[] enemyDeadPos;

    /// <summary>アイテム名ハイカラテキスト</summary>
    public string[] reartyItemNameText;

    /// <summary>黒フェードアニメーション</summary>
    public DOTweenAnimation blackFeed;

    /// <summary>YESNOボタンコントローラー</summary>
    public YesNoButtonControoler yesNoButtonControoler;

    /// <summary>アイテムウィンドウコントローラー</summary>
    public itemWindowControoler ItemWindowControoler;

    /// <summary>各シーン選択ウィンドウ</summary>
    public GameObject SeanSelectWindow;

    /// <summary>背景スカイボックスマテリアルArr</summary>
    public Material[] skybox;

    /// <summary>LightArr</summary>
    public Light[] light;

    /// <summary>どうかげきButton</summary>
    public GameObject DoRageButton;

    /// <summary>家具アイテムObj</summary>
    public GameObject buildTorejyarObj;

    /// <summary>各シーン移動エフェクト</summary>
    public DOTweenAnimation[] seanChangeEff;

    /// <summary>広告動画再生確認ウィンドウ</summary>
    public AdMoviewWindow adMoviewWindow;

    /// <summary>広告動画再生ボタン</summary>
    public GameObject adMovieButton;

    /// <summary>広告動画コントローラー</summary>
    public ADController aDController;

    /// <summary>広告動画再生ボタンエフェクト</summary>
    public GameObject adMovieButtonEff;

    /// <summary>選択不可カラー</summary>
    public Color iconDisEnableColor;

    /// <summary>ジェムゲットText</summary>
    public GameObject gemGetText;

    /// <summary>UnityAdsButton</summary>
    public UnityAdsButton unityAdsButton;
}
