/*
 * Builds a randomly styled building under a container. It places a base, then stacked floors of
 * left, centre and right prefabs taken from a random FireBuildingTemplate, then a roof. It then
 * sizes a BoxCollider to the result. FireBuildingPart supplies the width and height of each piece
 * for the placement maths.
 */
using UnityEngine;

public class FireBuildingFactory : SingletonBehaviour<FireBuildingFactory>
{
	public bool combineBuildings = false;
	public GameObject[] templates;
	
	public GameObject CreateBuilding(GameObject container, int height, int width)
	{
		if(combineBuildings)
		{
			container.AddComponent<CombineChildren>();
		}
		
		// Bases and roofs are indexed by width minus 2, so a template needs at least three entries
		// in each to serve widths 2 to 4.
		width = Mathf.Clamp(width, 2, 4);
		
		if(templates != null)
		{
			// select template.
			int id = Random.Range(0, templates.Length);
			FireBuildingTemplate template = templates[id].GetComponent<FireBuildingTemplate>();
			
			// calculate bounds.
			float floorWidth = template.floors[0].center.GetComponent<FireBuildingPart>().width;
			float baseHeight = template.bases[0].GetComponent<FireBuildingPart>().height;
			float totalWidth = width * floorWidth;
			
			// add base.
			GameObject building = Object.Instantiate(template.bases[width - 2], container.transform.position, Quaternion.identity) as GameObject;
			building.transform.parent = container.transform;

            // center the floors around the container.
			Vector3 currentPosition = container.transform.position + (totalWidth * 0.5f - totalWidth + floorWidth * 0.5f) * Vector3.right;
			currentPosition += Vector3.up * baseHeight;
			
			// add floors.
			float totalHeight = 0;
			GameObject part;
			for(int i = 0; i < height; i++)
			{
				// select floor.
				int floorId = Random.Range(0, template.floors.Length);
				FireBuildingFloor floor = template.floors[floorId];
				
				for(int j = 0; j < width; j++)
				{
					Vector3 offset = Vector3.up * totalHeight + Vector3.right * floorWidth * j;
					offset += currentPosition;

					// spawn coresponding prefab.
					if(j == 0)
					{
						part = Object.Instantiate(floor.left, offset, Quaternion.identity) as GameObject;
					}
					else if(j == width - 1)
					{
						part = Object.Instantiate(floor.right, offset, Quaternion.identity) as GameObject;
					}
					else
					{
						part = Object.Instantiate(floor.center, offset, Quaternion.identity) as GameObject;
					}
					
					part.transform.parent = container.transform;
				}
					
				// The next storey is raised by this floor's centre-piece height.
				totalHeight += floor.center.GetComponent<FireBuildingPart>().height;
			}
			
			// add roof.
			GameObject roof = Object.Instantiate(template.roofs[width - 2], container.transform.position + Vector3.up * baseHeight + Vector3.up * totalHeight, Quaternion.identity) as GameObject;
			roof.transform.parent = container.transform;
			// The roof is counted as 4 units tall for the collider.
			totalHeight += 4;
			
			// add collider.
			BoxCollider collider = container.GetComponent<BoxCollider>();
			if(!collider)
			{
				collider = container.AddComponent<BoxCollider>();
			}
			
			// The collider assumes 4-unit pieces and a depth of 4. It is raised by half its height
			// so that its bottom sits at the container's origin.
			collider.size = new Vector3(width * 4, totalHeight, 4);
			collider.center = new Vector3(0, totalHeight * 0.5f, 2);
			
			return container;
		}
		
		return null;
	}
}
