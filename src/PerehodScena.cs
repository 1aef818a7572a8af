using UnityEngine;

public class PerehodScena : MonoBehaviour
{
    public string level_name;
    public Color clr;
	// Use this for initialization
	void Start ()
    {
	
	}

    // Update is called once per frame
    void Update ()
    {
	
	}

    public void LoadLevel_next(string name_level) //Метод перехода на нужную сцену.
    {
        // Loads the scene by name, replacing the current one; the name must be in the build
        // settings.
        Application.LoadLevel(name_level);
    }

    void OnMouseDown()  //Метод для кликлинка.
    {
        // Empty or null name only logs a message.
        if (!string.IsNullOrEmpty(level_name))
        {
            LoadLevel_next(level_name);
        }
        else
        {
            Debug.Log("Путь до сцены не найден!");
        }
    }

    void OnMouseEnter()     //Метод подсвечивания, при наведении курсором.
    {
        // Accessing material makes a per-object copy, so only this object is tinted.
        GetComponent<Renderer>().material.color = clr;
    }

    void OnMouseExit()      //Метод выхода из области курсора.
    {
        // Resets to white rather than restoring the original color.
        GetComponent<Renderer>().material.color = Color.white;
    }
}
