using UnityEngine;

/// <summary>
/// A pickup: Coin, Bomb, Shield or Extra, told apart by its name. The ship applies its power, then
/// HitTaken counts it and returns it to the pool.
/// </summary>
public class CollectableObject : MonoBehaviour, ElementInterface
{
    private GameManager gameManager;
    private FxManager soundManager;

    public void Init()
    {
        gameManager = GameObject.Find("LevelManager").GetComponent<GameManager>();
        soundManager = GameObject.Find("LevelManager").GetComponent<FxManager>();
    }

    public void HitTaken()
    {
        gameManager.AddItem(transform.name[0]);
        soundManager.CoinSound();
        PoolManager.Instance.Dismiss(gameObject);
    }
}
