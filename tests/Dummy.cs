using Xunit;
public class DummyTests { [Fact] public void Works() { Assert.Equal(2, 1 + 1); } }
