/*
 * Scatters tree prefabs over a rectangular map area once, at load. Awake draws random points and
 * keeps those whose pixel in plant_position_map has full alpha and that lie at least minDistance
 * from every tree placed so far. It clones a random prefab at each kept point with random scale
 * and yaw, sets it on the terrain surface, records the point in positions and parents the clone
 * under a new "Trees" object. When placement ends, the component removes itself.
 */
using UnityEngine;

public class TreeCreator : MonoBehaviour {
	
	public Texture2D plant_position_map;
	public GameObject[] treePrefabs;
	public Terrain terrain;
	
	public bool creatorActive = true;
	public float MAP_X_LEFT = -500f;
	public float MAP_X_RIGHT = 500f;
	public float MAP_Z_TOP = 500f;
	public float MAP_Z_BOTTOM = -500f;
	public int MAX_TREES = 100;
	public float trees_scale_min = 1;
	public float trees_scale_max = 2;
	public float minDistance = 0.5f;
	
	private float XRANGE;
	private float ZRANGE;
	
	private int plant_position_map_width;
	private int plant_position_map_height;
	
	private GameObject treeGroup;
	
	[HideInInspector]
	public Vector2[] positions;
	
	void Awake () {
		if(!creatorActive)
		{
			return;
		}
		
		// With the defaults, XRANGE and ZRANGE are both 500 + 500 = 1000.
		XRANGE = (-MAP_X_LEFT)+(MAP_X_RIGHT);
		ZRANGE = (MAP_Z_TOP)+(-MAP_Z_BOTTOM);
		plant_position_map_width = plant_position_map.width; 
		plant_position_map_height = plant_position_map.height;
		
		positions = new Vector2[MAX_TREES];
		
		treeGroup = new GameObject();
		treeGroup.name = "Trees";
		treeGroup.transform.parent = null;
		treeGroup.transform.localPosition = Vector3.zero;
		treeGroup.transform.localEulerAngles = Vector3.zero;
		
		int i = 0;
		float randomScale;
		
		int maxTries = 0;
		int tries = 0;
		
		while(i<MAX_TREES)
		{  	
			float x = (Random.value)* (XRANGE);
			float z = (Random.value)* (ZRANGE);
			int positionMapX = (int)((x/XRANGE)*plant_position_map_width);
			int positionMapY = (int)((z/ZRANGE)*plant_position_map_height);
			// The pixel lookup is mirrored on both axes: with XRANGE 1000 and a map 256 wide, x =
			// 250 gives positionMapX 64 and samples column 192. Only alpha exactly 1 accepts a
			// point.
			if (plant_position_map.GetPixel(plant_position_map_width - positionMapX,plant_position_map_height - positionMapY).a == 1) {
				// Maps x into MAP_X_LEFT..MAP_X_RIGHT.
				float plantPositionX = x + MAP_X_LEFT;
				float plantPositionZ = z + MAP_Z_BOTTOM;
				
				bool farEnough = true;
					
				if(i>0)
				{
					for(int j=0; j<i; j++)
					{
						if(Vector2.Distance(new Vector2(plantPositionX,plantPositionZ), positions[j]) < minDistance)
						{
							farEnough = false;
						}
					}
				}
				
				if(farEnough)
				{
					positions[i] = new Vector2(plantPositionX,plantPositionZ);
			
				
					int tree = Random.Range(0,treePrefabs.Length);
				
					GameObject cur_clone = Instantiate(treePrefabs[tree]) as GameObject;
					cur_clone.transform.parent = treeGroup.transform;
					randomScale = Random.Range(trees_scale_min,trees_scale_max)*(treePrefabs[tree].transform.localScale.x);
					cur_clone.transform.localScale = new Vector3(randomScale,randomScale,randomScale);
					cur_clone.name = treePrefabs[tree].gameObject.name;
					
					// InverseLerp turns local x and z into 0..1 fractions for
					// GetInterpolatedHeight; the 0.2 sinks the tree slightly before the terrain's
					// own y is added.
					float plantHeight = terrain.terrainData.GetInterpolatedHeight((Mathf.InverseLerp(0f, XRANGE, x)),(Mathf.InverseLerp(0f, ZRANGE, z))) - 0.2f;
					plantHeight += terrain.transform.position.y;
					cur_clone.transform.localPosition = new Vector3(plantPositionX, plantHeight, plantPositionZ);
					
					cur_clone.transform.localEulerAngles = new Vector3(0,Random.Range(0f,360f),0);
					
					if(tries > maxTries)
					{
						maxTries = tries;
					}
					
					// tries counts consecutive rejections, so the limit below applies to each
					// tree, not the whole run.
					tries = 0;
					
					i++;
				}
				else
				{
					tries++;
				}
			}
			else
			{
				tries++;
			}
			
			if(tries > 100000)
			{
				Debug.LogError("Could only create: " + i + " number of objects");
				break;
			}
		}
		
		Debug.Log("maxTries: "  + maxTries);
		
		// Removes only this component, not its GameObject.
		Destroy(this.gameObject.GetComponent<TreeCreator>());
    }

}
