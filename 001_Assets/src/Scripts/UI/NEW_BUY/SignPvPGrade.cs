/*
 * Shows the PvP grade badge: grades 5 down to 1 select materials 0 to 4 of pandaGradeArray, and
 * any other grade hides the badge.
 */
using UnityEngine;

public class SignPvPGrade : MonoBehaviour
{
	[SerializeField]
	GameObject gradeImage;
	
	[SerializeField]
	Material[] pandaGradeArray;
	
	[SerializeField]
	Material[] skinGradeArray;
	
	public void ChangeGrade(int grade)
	{
		// Enabled first so that only the default case leaves it hidden.
		gradeImage.renderer.enabled = true;
		// The slot is 5 minus the grade, so grade 3 uses material 2; grade 0 or 6 hides the image.
		switch(grade)
		{
		case 5:
			gradeImage.renderer.material = pandaGradeArray[0];
			break;
		case 4:
			gradeImage.renderer.material = pandaGradeArray[1];
			break;
		case 3:
			gradeImage.renderer.material = pandaGradeArray[2];
			break;
		case 2:
			gradeImage.renderer.material = pandaGradeArray[3];
			break;
		case 1:
			gradeImage.renderer.material = pandaGradeArray[4];
			break;
		default:
			gradeImage.renderer.enabled = false;
			break;
		}
	}
}
