using UnityEngine;

public class GameBuilder : MonoBehaviour 
{

}
