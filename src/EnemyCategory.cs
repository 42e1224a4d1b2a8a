/*
 * Keeps one enemy prefab together with a pool of ready-made copies of it and the range its spawn
 * delays are drawn from. Initialize clones the prefab maxInstances times and gives each clone a
 * reference to the scene manager. GetRandomSpawnRate draws a delay from that range.
 * Unity_Serialize and Unity_Deserialize must stay in step: prefab, instance limit, min rate, max
 * rate, then a length-prefixed list of instances, with Unity_RemapPPtrs swapping each stored
 * object reference for its replacement.
 */
using UnityEngine;

[System.Serializable]
public class EnemyCategory : IUnitySerializable {
	
	public Enemy	enemyPrefab;
	public int 		maxInstances;
	public float 	minSpawnRate;
	 
	[HideInInspector]
	public Enemy[]	instances;
 
	public float 	maxSpawnRate = 3.0f;

	public EnemyCategory(){}
	
	public void Initialize(SceneManager sceneManager) {
		// A new array is allocated on every call, so any earlier one is replaced. A maxInstances
		// of 0 gives an empty pool, and a negative value makes the allocation throw.
		instances = new Enemy[maxInstances];
		for (int i = 0; i < instances.Length; ++i) {
			instances[i] = 
				GameObject.Instantiate(
					enemyPrefab,
					enemyPrefab.transform.position,
					enemyPrefab.transform.rotation
				) as Enemy;
			
			// Each clone points back to the manager passed in, not to the prefab's own owner.
			instances[i].ownerManager = sceneManager;
		}
		
	}
	
	public float GetRandomSpawnRate() {
		// The float overload of Random.Range includes both ends, so with the default maxSpawnRate
		// of 3 and a minSpawnRate of 1 the result lies in [1, 3].
		return Random.Range(minSpawnRate, maxSpawnRate);
	}
	
	public EnemyCategory(System.UIntPtr dummy) {}
	public virtual void Unity_Serialize()
	{
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(enemyPrefab);
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32(maxInstances);
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteSingle(minSpawnRate);
		UnityEngine.Serialization.SerializedStateWriter.Instance.WriteSingle(maxSpawnRate);
		// A null array is written as a count of 0, so Deserialize restores it as an empty array
		// rather than null.
		if (instances == null)
		{
			UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32(0);
		}
		else
		{
			UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32(instances.Length);
			for (int i = 0; i < instances.Length; i++)
			{
				UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(instances[i]);
			}
		}
	}
	public virtual void Unity_Deserialize()
	{
		enemyPrefab = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as Enemy;
		maxInstances = UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32();
		minSpawnRate = UnityEngine.Serialization.SerializedStateReader.Instance.ReadSingle();
		maxSpawnRate = UnityEngine.Serialization.SerializedStateReader.Instance.ReadSingle();
		// The count written before the elements sizes the array, and the loop then reads exactly
		// that many references.
		instances = new Enemy[UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32()];
		for (int i = 0; i < instances.Length; i++)
		{
			instances[i] = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as Enemy;
		}
	}
	public virtual void Unity_RemapPPtrs()
	{
		// A null prefab is left as it is, while every array element is passed to the remapper
		// whether or not it is null.
		if (this.enemyPrefab != null)
		{
			this.enemyPrefab = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(this.enemyPrefab) as Enemy;
		}
		if (this.instances != null)
		{
			for (int i = 0; i < this.instances.Length; i++)
			{
				this.instances[i] = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(this.instances[i]) as Enemy;
			}
		}
	}
}
