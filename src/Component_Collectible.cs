/// <summary>
/// Pairs a scene GameObject with an integer id, both fixed by the constructor and read through two
/// getters.
/// </summary>
public class Component_Collectible
{
  int id;

  UnityEngine.GameObject gameObject;

  public Component_Collectible(UnityEngine.GameObject _gameObject, int _id)
  {
    gameObject = _gameObject;
    id = _id;
  }

  public UnityEngine.GameObject GetGameObject()
  {
    return gameObject;
  }

  public int GetID() {
    return id;
  }

}
