using UnityEngine;

public partial class GSSelectDown : GSSelect
{
}
