/*
 * Returns a pooled object to its pool after a delay chosen by poolObjID. StartShow schedules, by
 * method name, a handler that passes this GameObject to the matching pool method, and IDs other
 * than 1 to 5 schedule nothing.
 */
using UnityEngine;

public class PoolObjDell : MonoBehaviour {
	public int poolObjID;
	public SettingManerger setting;

	public void StartShow(){
		switch(poolObjID){
		case 1:
			Invoke("ObjDestroy1",0.7f);
			break;
		case 2:
			Invoke("ObjDestroy2",2f);
			break;
		case 3:
			Invoke("ObjDestroy3",2f);
			break;
		case 4:
			Invoke("ObjDestroy4",2f);
			break;
		case 5:
			Invoke("ObjDestroy5",1.5f);
			break;
		}
	}
	
	void ObjDestroy1(){
				setting.Pool.ObjDestroy1(gameObject);
	}
	void ObjDestroy2(){
		setting.Pool.ObjDestroy2(gameObject);
	}
	void ObjDestroy3(){
		setting.Pool.ObjDestroy3(gameObject);
	}
	void ObjDestroy4(){
		setting.Pool.ObjDestroy4(gameObject);
	}
	void ObjDestroy5(){
		setting.Pool.ObjDestroy5(gameObject);
	}
}
