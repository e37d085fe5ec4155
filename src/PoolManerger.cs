/*
 * Pools six kinds of effect objects, each a prefab paired with a fixed-size array whose inspector
 * length sets its capacity. The InstangeObjN methods fetch from pool N through InstanceEffObj, and
 * the ObjDestroyN methods return objects through HideEff. Each prefab needs a PoolObjDell
 * component, which receives setting and is started on every fetch.
 */
using UnityEngine;

public class PoolManerger : MonoBehaviour {
	//生成するエフェクトObj
	public GameObject instanceObj1;
	public GameObject instanceObj2;
	public GameObject instanceObj3;
	public GameObject instanceObj4;
	public GameObject instanceObj5;
	public GameObject instanceObj6;
	//プールしておくArrey
	public GameObject[] poolObj1;
	public GameObject[] poolObj2;
	public GameObject[] poolObj3;
	public GameObject[] poolObj4;
	public GameObject[] poolObj5;
	public GameObject[] poolObj6;
	public SettingManerger setting;


	//エフェクトの生成
	public GameObject InstangeObj1(Vector3 vec,Quaternion rotate){
		return InstanceEffObj(instanceObj1,poolObj1,vec,rotate);

	}
	//エフェクトを非表示にする
	public void ObjDestroy1(GameObject obj){

		HideEff (obj,poolObj1);

	}
	//エフェクトの生成
	public GameObject InstangeObj2(Vector3 vec,Quaternion rotate){
		return InstanceEffObj(instanceObj2,poolObj2,vec,rotate);

	}
	//エフェクトを非表示にする
	public void ObjDestroy2(GameObject obj){

		HideEff (obj,poolObj2);

	}
	//エフェクトの生成
	public GameObject InstangeObj3(Vector3 vec,Quaternion rotate){
		return InstanceEffObj(instanceObj3,poolObj3,vec,rotate);

	}

	//エフェクトを非表示にする
	public void ObjDestroy3(GameObject obj){

		HideEff (obj,poolObj3);

	}
	//エフェクトの生成
	public GameObject InstangeObj4(Vector3 vec,Quaternion rotate){
		return InstanceEffObj(instanceObj4,poolObj4,vec,rotate);

	}
	//エフェクトを非表示にする
	public void ObjDestroy4(GameObject obj){

		HideEff (obj,poolObj4);

	}
	//エフェクトの生成
	public GameObject InstangeObj5(Vector3 vec,Quaternion rotate){
		return InstanceEffObj(instanceObj5,poolObj5,vec,rotate);

	}
	//エフェクトを非表示にする
	public void ObjDestroy5(GameObject obj){
		HideEff (obj,poolObj5);

	}
	//エフェクトの生成
	public GameObject InstangeObj6(Vector3 vec,Quaternion rotate){
		return InstanceEffObj(instanceObj6,poolObj6,vec,rotate);

	}
	//エフェクトを非表示にする
	public void ObjDestroy6(GameObject obj){
		HideEff (obj,poolObj6);

	}

	/// <summary>
	/// Slots are scanned in order and the first null or inactive slot wins. With slots [active,
	/// null, inactive], index 1 gets a new instance while the inactive one waits. When every slot
	/// is filled and active, an extra object is made but not stored.
	/// </summary>
	private GameObject InstanceEffObj(GameObject instanceObj,GameObject [] objGroop,Vector3 vec,Quaternion rotate){

		//生成フラグを下す
		bool isInstance = false;

		//プールしているエフェクトを取得
		for (int i = 0; i < objGroop.Length; i++) {
			//まだ番号ているところまで繰り返す
			if (objGroop[i] == null) {
				//エフェクトの登録
				GameObject effect = Instantiate(instanceObj)as GameObject;
				//生成を生成したのでフラグを立てる
				isInstance = true;
				//登録場所を登録
				objGroop[i] = effect;
				objGroop[i].transform.position = vec;
				objGroop[i].transform.rotation = rotate;

				// setting is assigned only at creation, and reused objects keep the value given
				// then.
				objGroop[i].GetComponent<PoolObjDell>().setting = setting;

				objGroop[i].GetComponent<PoolObjDell>().StartShow();

				//エフェクトを返す
				return objGroop[i];
				//参照するゲームオブジェクトに入っている値が非表示状態のとき
			} else if (!objGroop[i].activeSelf) {
				//物を表示する
				objGroop[i].SetActive (true);
				//生成を生成したのでフラグを立てる
				isInstance = true;
				objGroop[i].transform.position = vec;
				objGroop[i].transform.rotation = rotate;

			
				// StartShow runs after SetActive(true), so the effect restarts each time it is
				// reused.
				objGroop[i].GetComponent<PoolObjDell>().StartShow();

				//物を返す
				return objGroop[i];
			}  


		}

		//上限値以上も出すORすでに2受け取った時
		if (!isInstance) {
			//インスタンス生成
			GameObject effect = Instantiate(instanceObj)as GameObject;
			//位置を指定
			effect.transform.position = vec;
			// This overflow object lies outside the array, so HideEff will later destroy it
			// instead of hiding it.
			effect.transform.rotation = rotate;

			effect.GetComponent<PoolObjDell>().setting = setting;

			effect.GetComponent<PoolObjDell>().StartShow();

			//エフェクトのGame Objextを返す
			return effect;

		}
		//もし上のどっちでもないときはnullを返す
		return null;

	}


	/// <summary>
	/// Matching is by reference. Objects found in this pool are only deactivated for reuse, and any
	/// other object passed in is destroyed.
	/// </summary>
	private void HideEff(GameObject obj,GameObject[] objGroop){

		bool isHide = false;

		//生成したエフェクトを参照し再生でにエフェクトがあるか調べる同じエフェクトを探す
		for(int i = 0;i < objGroop.Length;i++){
			//まだ生成してないときはスキップ
			if (objGroop [i] != null) {
				//参照するゲームオブジェクトが、さっきの物と等しくなったら
				if(obj == objGroop[i]){
					//非表示にする
					obj.SetActive(false);
					//非表示したのでフラグを立てる
					isHide = true;
					//ぬける
					break;
				}
			}

		}
		//もし生成していなかったら
		if(!isHide){
			//生成してしまったものを破壊する
			Destroy(obj);
		}


	}
			
}
