/*
 * On start, scatters CoinsCount coin prefabs at random offsets within offSetRange of this object.
 * After 0.3 seconds it enables the point effector on the object named CoinsMagnet and destroys the
 * spawner.
 */
using UnityEngine;

public class CoinsSpray : MonoBehaviour
{

    public GameObject CoinPrefab;
    public int CoinsCount = 10;
    public float offSetRange = 1.5f;

    void Start()
    {
        SpawnCoins();
    }

    public void SpawnCoins()
    {

        for (int i = 0; i < CoinsCount; i++)
        {

            var randomPosition = new Vector2(Random.Range(-offSetRange, offSetRange), Random.Range(-offSetRange, offSetRange));
            Instantiate(CoinPrefab, (Vector2)transform.position + randomPosition, Quaternion.identity);

        }


        Invoke("SwallowCoins", 0.3f);
    }

    private void SwallowCoins()
    {
        GameObject.Find("CoinsMagnet").GetComponent<PointEffector2D>().enabled = true;
        Destroy(gameObject);
    }
}
