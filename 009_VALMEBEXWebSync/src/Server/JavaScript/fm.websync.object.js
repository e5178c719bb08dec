// fm.websync.object: the base of the client's types. Type.extend(members) makes a type whose
// instances have the members and whose constructor runs their init with its arguments.
fm.websync = fm.websync || {};
fm.websync.object = function () {
};

fm.websync.object.extend = function (members) {
  var type = function () {
    if (this.init) this.init.apply(this, arguments);
  };
  type.prototype = fm.utilities.extend(Object.create(this.prototype), members);
  type.extend = fm.websync.object.extend;
  return type;
};
