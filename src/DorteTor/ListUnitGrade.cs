/*
 * Switches a grade cell's overlay between sold-out and locked, showing the required grade's name
 * when locked.
 */
using UnityEngine;
using UnityEngine.UI;
using DorteTor.Data;

namespace DorteTor
{
    public class ListUnitGrade : MonoBehaviour
    {
        [SerializeField] private GameObject _soldOutObject;
        [SerializeField] private GameObject _lockedObject;
        [SerializeField] private Text _gradeNameLabel;

        public void SetSoldout()
        {
            _soldOutObject.SetActive(true);
            _lockedObject.SetActive(false);
        }

        public void SetLocked(int gradeLevel)
        {
            _soldOutObject.SetActive(false);
            _lockedObject.SetActive(true);

            // The name comes from the tb_UserGradeLevel row found by grade level.
            _gradeNameLabel.text = tb_UserGradeLevel.Manager.GetItemByGradeLevel(gradeLevel).GetUserGradeName();
        }
    }
}
