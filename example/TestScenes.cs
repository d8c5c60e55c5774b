// The rating-popup test scene ("TestScene", with Test) and the scene whose Test2 loads it.
using UnityEngine;

namespace Example
{
	public static class TestScenes
	{
		public static void BuildTest()
		{
			Kit.Camera("Main Camera", 5f, main: true);
			Kit.Obj("Test").AddComponent<Test>();
		}

		public static void BuildLoader()
		{
			Kit.Camera("Main Camera", 5f, main: true);
			Kit.Obj("Test2").AddComponent<Test2>();
		}
	}
}
