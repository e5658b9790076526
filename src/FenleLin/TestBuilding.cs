/*
 * A minimal concrete building whose model name is fixed; all other behaviour comes from
 * BuildingBase.
 */
namespace FenleLin
{
    public class TestBuilding : BuildingBase
    {
        public TestBuilding()
        {
        }
        
        public override string GetModelName()
        {
            return "TestBuilding";
        }
    }
}
