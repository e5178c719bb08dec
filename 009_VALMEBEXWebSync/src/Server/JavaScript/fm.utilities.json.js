// fm.utilities.json: JSON text to values and back, for the messages the client sends and receives.
fm.utilities.json = {
  serialize: function (value) {
    return JSON.stringify(value);
  },

  // Null when the text is not JSON.
  deserialize: function (text) {
    try {
      return JSON.parse(text);
    } catch (e) {
      return null;
    }
  }
};
