using UnityEngine;

public class EffTimeScale : MonoBehaviour {
	ParticleSystem particle;
	void Start () {
		particle = GetComponent<ParticleSystem>();//particleSsystiemをコンポーネントに！
	}
	
	// Update is called once per frame
	void Update () {
		// Steps the particles by real elapsed time, so they keep playing even while Time.timeScale
		// is 0.
		particle.Simulate(Time.unscaledDeltaTime,true,false);//タイムスケールが0でも更新
	}

}
