/*
 * Unity component whose Start and Update methods have empty bodies, so it acts on nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SiblingsManager : MonoBehaviour 
{

    void Update()
    {

    }

    void Start() 
    {

    }

}
