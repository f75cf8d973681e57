/*
 * Scatters random prefabs with random yaw across a width by length rectangle centred on the
 * spawner. Start places spawnCount objects, each by trying up to tryToSpawn random points and
 * rejecting any closer than distance to one already placed; SpawnInRadius adds objects around a
 * given point without that check. The positions list holds only Start's placements, and the gizmo
 * draws the rectangle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TopDown
{
    public class TopDownSpawner : MonoBehaviour 
    {
        public GameObject[] prefab;
        public int spawnCount = 5;
        public float width = 10f;
        public float length = 10f;
        public float distance;
        public int tryToSpawn = 30;
        private int type;
        List<Vector3> positions = new List<Vector3>();
        
        void Start()
        {
            for (int j = 0;j<spawnCount;j++)
            {
                Vector3 position = Vector3.zero;
                // Each pass of the outer loop places exactly one object when tryToSpawn is at
                // least 1: a free point ends the tries, and a clash on the last try falls back to
                // the spawner's position.
                for (int i=0;i<tryToSpawn;i++)
                {
                    float x = (UnityEngine.Random.Range(0f,width)-width*0.5f);
                    float z = (UnityEngine.Random.Range(0f,length)-length*0.5f);
                    position = transform.position + new Vector3(x,0f,z);
                    bool needsBreak = false;
                    foreach(Vector3 each in positions)
                    {
                        if (Vector3.Distance(each,position) < distance)
                        {
                            needsBreak = true;
                            // Halves the spacing when the middle try also clashes (try 15 of 30);
                            // the field keeps the smaller value for later spawns. With an odd
                            // tryToSpawn, i never equals the half, so no halving happens.
                            if(i == (tryToSpawn*0.5f))
                            {
                                distance = distance*0.5f;
                            }
                            if(i == tryToSpawn-1)
                            {
                                needsBreak = false;
                                // Accepted even if it sits near earlier points.
                                position = transform.position;
                            }
                            break;
                        }
                    }
                    if(!needsBreak)
                    {
                        positions.Add(position);
                        type = UnityEngine.Random.Range(0,prefab.Length);
                        GameObject.Instantiate(prefab[type],position,Quaternion.Euler(new Vector3(0f,UnityEngine.Random.Range(0f,360f),0f)));
                        // Ends the try loop after a placement.
                        i = tryToSpawn;
                    }
                }
            }
        }
        public void SpawnInRadius( int count, Vector3 position , float radius)
        {
            for (int j = 0;j<count;j++)
            {
                Vector3 direction = MathUtil.RandomDirection();
                direction.y = 0f;
                // Random distance up to radius along a flat direction, then clamped into the spawn
                // rectangle.
                Vector3 spawnPosition = position + direction * radius * UnityEngine.Random.value;
                spawnPosition.x = Mathf.Clamp(spawnPosition.x,transform.position.x-width*0.5f,transform.position.x + width * 0.5f);
                spawnPosition.z = Mathf.Clamp(spawnPosition.z,transform.position.z-length*0.5f,transform.position.z + length * 0.5f);
                spawnPosition.y = transform.position.y;
                type = UnityEngine.Random.Range(0,prefab.Length);
                GameObject.Instantiate(prefab[type],spawnPosition,Quaternion.Euler(new Vector3(0f,UnityEngine.Random.Range(0f,360f),0f)));
            }
        }
        private void OnDrawGizmos()
        {
            float startPositionX = (transform.position.x-width*0.5f);
            float startPositionZ = (transform.position.z-length*0.5f);
            Vector3 start = new Vector3(startPositionX,transform.position.y,startPositionZ);
            Vector3 end = new Vector3(startPositionX+width,transform.position.y,startPositionZ+length);
            Gizmos.color = Color.cyan;
            Gizmos.DrawRay(start,new Vector3(0,0,length));
            Gizmos.DrawRay(start,new Vector3(width,0,0));
            Gizmos.DrawRay(end,new Vector3(0,0,-length));
            Gizmos.DrawRay(end,new Vector3(-width,0,0));
            
        }
    }
}
